using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.DirectX.DirectSound;
using System.IO;
using System.Windows.Forms;

namespace ExcelPlus
{
    /// <summary>
    /// 语音数据
    /// </summary>
    public class Voice
    {
        private List<VoicePosition> voicePositions = new List<VoicePosition>(5);
        private VoiceItems voiceItems = new VoiceItems();
        private Frame noiseFrame = new Frame();
        /// <summary>
        /// 语音识别分割项
        /// </summary>
        internal VoiceItems VoiceItems
        {
            get { return voiceItems; }
            set { voiceItems = value; }
        }
        /// <summary>
        /// 帧列表
        /// </summary>
        private List<Frame> frames = new List<Frame>(200);

        /// <summary>
        /// 语音文本
        /// </summary>
        private string text = "";

        /// <summary>
        /// 语音TAG
        /// </summary>
        private string tag = "";

        /// <summary>
        /// 声音数组
        /// <remarks>声音的源数据</remarks>
        /// </summary>
        private short[] soundData;

        /// <summary>
        /// 帧单元
        /// <remarks>20毫秒一帧,每20毫秒的200个采样</remarks>
        /// </summary>
        private int frameLength = 200;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="soundData"></param>
        public Voice(short[] soundData)
        {
            noiseFrame = new Frame();
            this.soundData = soundData;
        }
        public Voice()
        {
        }

        /// <summary>
        /// 语音文本
        /// </summary>
        public string Text
        {
            set { text = value; }
            get { return text; }
        }

        /// <summary>
        /// 语音TAG
        /// </summary>
        public string Tag
        {
            set { tag = value; }
            get { return tag; }
        }

        /// <summary>
        /// 声音数组
        /// <remarks>声音的源数据</remarks>
        /// </summary>
        public short[] SoundData
        {
            set { soundData = value; }
            get { return soundData; }
        }

        /// <summary>
        /// 帧数
        /// </summary>
        public int FrameCount
        {
            // Trailing samples short of a full 200-sample frame are not counted; this throws if
            // SoundData is null.
            get { return soundData.Length / frameLength; }
        }

        /// <summary>
        /// 求帧的开始位置
        /// </summary>
        /// <param name="index">帧索引</param>
        /// <returns></returns>
        public int FrameBegin(int index)
        {
            // Frame 0 covers samples 0..199; every later frame m starts half a frame early, at
            // 200m-100, so frame 1 (100..299) overlaps frame 0 by 100 samples while frames from 1
            // on sit end to end.
            if (index == 0)
                return 0;
            return frameLength * index - frameLength / 2;
        }

        /// <summary>
        /// 求帧结束位置
        /// </summary>
        /// <param name="index">帧索引</param>
        /// <returns></returns>
        public int FrameEnd(int index)
        {
            // The last frame, FrameCount-1, ends at 200*FrameCount-100, at least 100 samples
            // before the array end; only a lone frame 0 ends at 200 and may reach the array end.
            if (index == 0)
                return frameLength;
            return frameLength * (index + 1) - frameLength / 2;
        }

        /// <summary>
        /// 声音分析
        /// </summary>
        public void Analyse()
        {
            DetectPoint();
        }

        /// <summary>
        /// 计算帧能量,检波
        /// </summary>
        public int[] DetectPoint()
        {
            #region
            int iBegin, iEnd;
            Frame frame;
            int iZeroSum;
            long fEnergy;
            int m, i;
            frames.Clear();
            voicePositions.Clear();

            for (m = 0; m < FrameCount; m++)
            {
                iBegin = FrameBegin(m);
                iEnd = FrameEnd(m);
                iZeroSum = 0;
                fEnergy = 0;
                frame = new Frame();
                for (i = iBegin; i < iEnd; i++)
                {
                    // Samples with magnitude below 3 are treated as silence and add to neither the
                    // crossing count nor the energy.
                    if (Math.Abs(soundData[i]) >= 3)
                    {
                        // A sign change adds 2 and a step to or from zero adds 1, so each full
                        // crossing counts twice. The array's last sample has no next one and adds 0.
                        iZeroSum += Math.Abs(Math.Sign(soundData[i]) - Math.Sign(soundData[Math.Min(i + 1, soundData.Length - 1)]));
                        if (soundData[i] != 0)
                            fEnergy += (long)Math.Pow(soundData[i], 2);
                    }
                }
                // Two crossings per cycle at 2 counts each gives 4 counts per cycle, so Zero is
                // cycles per 20 ms frame. For example, a 500 Hz tone gives 10 cycles, 40 counts
                // and Zero 10.
                iZeroSum /= 4;
                frame.Energy = fEnergy;
                frame.Zero = iZeroSum;
                // 50 frames per second turns cycles per frame into hertz: Zero 10 gives 500.
                frame.Frequency = iZeroSum * 50;
                frame.EnergyZero = fEnergy * iZeroSum;
                frames.Add(frame);
            }
            #endregion
            #region 噪音检测
            long iSumEnergyZero = 0;
            long iSumEnergy = 0;
            int j;
            // The noise level is the mean of frames 5..9; the voice search starts after them, at 10.
            for (j = 5; j < 10 && j < frames.Count; j++)
            {
                iSumEnergyZero = iSumEnergyZero + frames[j].EnergyZero;
                iSumEnergy = iSumEnergy + frames[j].Energy;
            }
            noiseFrame.Energy = iSumEnergy / 5;
            noiseFrame.EnergyZero = iSumEnergyZero / 5;
            #endregion
            #region 提取语音点
            // Frames that fall between one and two times the noise level are not assigned a state
            // here. They keep the default state, None.
            for (int k = 10; k < frames.Count; k++)
            {
                if (frames[k].EnergyZero <= noiseFrame.EnergyZero)
                    frames[k].VoiceState = VoiceStateEnum.Noise;
                else if (frames[k].EnergyZero > 2 * noiseFrame.EnergyZero)
                    frames[k].VoiceState = VoiceStateEnum.Voice;
            }
            List<int> frameIndex = new List<int>(100);
            for (int l = 10; l < frames.Count; l++)
            {
                if (frames[l].VoiceState == VoiceStateEnum.Voice)
                    frameIndex.Add(l);
            }
            int iSegmentEnd = frameIndex.Count - 1;
            // This walks the voice frames from last to first. A gap of more than 10 frames closes
            // the current segment, and iSegmentEnd holds the index of that segment's last
            // frame. The earliest segment closes at k == 0, at the first voice frame.
            for (int k = frameIndex.Count - 1; k >= 0; k--)
            {
                if (k == 0 || frameIndex[k] > frameIndex[k - 1] + 10)
                {
                    // Offset and length are in frames, not samples. For example, voice frames
                    // 40..52 give offset 40 and length 13.
                    VoicePosition startEndPosition = new VoicePosition(VoiceStateEnum.Voice, frameIndex[k], frameIndex[iSegmentEnd] - frameIndex[k] + 1);
                    // Only segments longer than 5 frames are kept.
                    if (startEndPosition.length > 5)
                        voicePositions.Add(startEndPosition);
                    iSegmentEnd = k - 1;
                }

            }
            CompareVoiceIndex c = new CompareVoiceIndex();
            // Segments were collected back to front, so sorting by offset puts them in time order.
            this.voicePositions.Sort(c);
            foreach (VoicePosition vp in voicePositions)
            {
                VoiceItem item = new VoiceItem();
            }

            return null;
            #endregion
        }

        /// <summary>
        /// 释放声音数组
        /// </summary>
        public void ClearVoice()
        {
            soundData = null;
            voiceItems.Clear();
        }

        /// <summary>
        /// 预处理
        /// </summary>
        public void PreProcess()
        {
        }

        /// <summary>
        /// 切除静音
        /// </summary>
        public void CutSilence()
        {
        }

        /// <summary>
        /// 语音信号分词
        /// </summary>
        public void SeparateWord()
        {
        }

        /// <summary>
        /// 字符分割
        /// </summary>
        public void SeparateCharacter()
        {
        }

        /// <summary>
        /// dtw归一化
        /// </summary>
        public void CharacterNormalize()
        {
        }

        /// <summary>
        /// 计算MFCC系数
        /// </summary>
        public void CalculateMFCC()
        {
        }

        #region 动态时间扭曲DTW(Dynamic Time Warping)
        /// <summary>
        /// 动态时间扭曲，基于动态规划的思想，用以解决发音长短不一的模板匹配问题
        /// </summary>
        private void DTW()
        {
        }

        /// <summary>
        /// 匹配模板
        /// </summary>
        /// <param name="tVoiceItems"></param>
        /// <param name="voiceItems"></param>
        /// <param name="tPosition"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public double MatchTemplate(VoiceItems tVoiceItems, VoiceItems voiceItems, int tPosition, int position)
        {
            return 0;
        }
        #endregion

        /// <summary>
        /// 声音数据
        /// </summary>
        public MemoryStream Wave
        {
            get
            {
                if (this.soundData == null)
                    return null;
                MemoryStream stream = new MemoryStream();
                BinaryWriter w = new BinaryWriter(stream);
                WaveFormat wf = new WaveFormat();
                wf.FormatTag = WaveFormatTag.Pcm;
                wf.SamplesPerSecond = 10000;
                wf.BitsPerSample = 16;
                wf.Channels = 1;
                wf.BlockAlign = (short)(wf.Channels * (wf.BitsPerSample / 8));
                wf.AverageBytesPerSecond = wf.BlockAlign * wf.SamplesPerSecond;
                // BinaryWriter writes these chars with its default UTF-8 encoding, one byte each,
                // as the four-byte chunk tags.
                char[] riffheader = new char[4] { 'R', 'I', 'F', 'F' };
                char[] waveheader = new char[4] { 'W', 'A', 'V', 'E' };
                char[] fmtheader = new char[4] { 'f', 'm', 't', ' ' };
                char[] dataheader = new char[4] { 'd', 'a', 't', 'a' };
                short shPCM = 0x0001;
                int iFormatLength = 16;
                short shAECoef = 0x0000;
                // For 16-bit mono this gives 2, which matches wf.BlockAlign.
                switch (wf.BitsPerSample)
                {
                    case 8:
                        if (1 == wf.Channels)
                            shAECoef = 1;
                        else if (2 == wf.Channels)
                            shAECoef = 2;
                        break;
                    case 16:
                        if (1 == wf.Channels)
                            shAECoef = 2;
                        else if (2 == wf.Channels)
                            shAECoef = 4;
                        break;
                }
                w.Write(riffheader);
                // The RIFF size counts everything after this field: 36 header bytes plus 2 bytes
                // per sample. For example, 1000 samples give 2036.
                w.Write(this.soundData.Length * 2 + 36);
                w.Write(waveheader);
                w.Write(fmtheader);
                w.Write(iFormatLength);
                w.Write(shPCM);
                // Channels and BitsPerSample must go out as 2-byte fields, and the rate fields as
                // 4-byte fields, for the 44-byte header layout.
                w.Write(wf.Channels);
                w.Write(wf.SamplesPerSecond);
                w.Write(wf.AverageBytesPerSecond);
                w.Write(shAECoef);
                w.Write(wf.BitsPerSample);
                w.Write(dataheader);
                w.Write(this.soundData.Length * 2);
                foreach (short item in this.soundData)
                    w.Write(BitConverter.GetBytes(item));
                // Copying into a new stream gives the caller a stream positioned at the start of
                // the header. The writer's stream is left at its end.
                stream = new MemoryStream(stream.ToArray());
                return stream;
            }
        }
    }

    /// <summary>
    /// 语音识别分割项
    /// </summary>
    public class VoiceItems : List<VoiceItem>
    {
        /// <summary>
        /// 差异度,最小目标匹配
        /// </summary>
        public double Difference
        {
            get { return difference; }
        }

        /// <summary>
        /// 差异度,最小目标匹配，值越小，相似度越高，即匹配越靠近
        /// </summary>
        private double difference = double.MaxValue;

        /// <summary>
        /// 计算差异度
        /// </summary>
        public void CalculateDifference()
        {
            double sum = 0;
            foreach (VoiceItem item in this)
                sum += item.Distance;
            // On an empty list, sum and c stay 0, so difference becomes 0. The NaN average is
            // never used.
            double avg = sum / this.Count;
            double c = 0;
            foreach (VoiceItem item in this)
                c += (item.Distance - avg) * (item.Distance - avg);
            // A lower value means a closer match. The value combines the squared spread of the
            // distances with the squared total distance.
            difference = c * c + sum * sum;
        }
    }

    /// <summary>
    /// 语音识别分割项
    /// </summary>
    public class VoiceItem
    {
        /// <summary>
        /// Holds 39 MFCC coefficients per item.
        /// </summary>
        private double[] mfccArray = new double[39];
        private double distance;
        private int tone;
        private int offset;
        private int length;

        /// <summary>
        /// 距离度量值
        /// </summary>
        public double Distance
        {
            get { return distance; }
            set { distance = value; }
        }

        /// <summary>
        /// 声调
        /// </summary>
        public int Tone
        {
            get { return tone; }
            set { tone = value; }
        }

        /// <summary>
        /// 采样数据偏移
        /// </summary>
        public int Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        /// <summary>
        /// 采样数据长度
        /// </summary>
        public int Length
        {
            get { return length; }
            set { length = value; }
        }

        /// <summary>
        /// MFCC参数数组，39维
        /// </summary>
        public double[] MfccArray
        {
            get { return mfccArray; }
            set { mfccArray = value; }
        }

    }

    /// <summary>
    /// 帧
    /// </summary>
    class Frame
    {
        private long ezero;
        private int zero;
        private long energy;
        private VoiceStateEnum enumVoiceState;
        private int frequency;
        private int amplitude;
        private int offset;
        private int length;

        /// <summary>
        /// 能量×过零率
        /// </summary>
        public long EnergyZero
        {
            get { return ezero; }
            set { ezero = value; }
        }

        /// <summary>
        /// 过零率
        /// </summary>
        public int Zero
        {
            get { return zero; }
            set { zero = value; }
        }

        /// <summary>
        /// 能量(采样值的平方和)
        /// </summary>
        public long Energy
        {
            get { return energy; }
            set { energy = value; }
        }

        /// <summary>
        /// 语音状态
        /// </summary>
        internal VoiceStateEnum VoiceState
        {
            get { return enumVoiceState; }
            set { enumVoiceState = value; }
        }

        /// <summary>
        /// 频率
        /// </summary>
        public int Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        /// <summary>
        /// 振幅
        /// </summary>
        public int Amplitude
        {
            get { return amplitude; }
            set { amplitude = value; }
        }

        /// <summary>
        /// 采样数据偏移
        /// </summary>
        public int Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        /// <summary>
        /// 采样数据长度
        /// </summary>
        public int Length
        {
            get { return length; }
            set { length = value; }
        }
    }

    /// <summary>
    /// 语音识别点
    /// </summary>
    struct VoicePosition
    {
        public VoiceStateEnum voiceState;
        public int offset;
        public int length;
        public VoicePosition(VoiceStateEnum vs, int offset, int length)
        {
            voiceState = vs;
            this.offset = offset;
            this.length = length;
        }
    }

    /// <summary>
    /// 排序
    /// </summary>
    class CompareVoiceIndex : IComparer<VoicePosition>
    {
        #region IComparer<VoicePosition> 成员

        public int Compare(VoicePosition x, VoicePosition y)
        {
            // Orders positions by offset only. Positions with equal offsets compare as equal,
            // whatever their length.
            if (x.offset > y.offset)
                return 1;
            else if (x.offset < y.offset)
                return -1;
            else
                return 0;
        }

        #endregion
    }
}
