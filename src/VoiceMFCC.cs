/*
 * Turns one frame of 16-bit speech samples into 13 mel-frequency cepstral coefficients, and fits
 * an 8-component diagonal Gaussian mixture to the coefficients it has gathered. GetMFCC applies a
 * Hamming window to the first 320 samples, zero-pads them to 512 points for an in-place radix-2
 * FFT, sums the power spectrum into 25 overlapping bands, takes logs and applies a cosine
 * transform. Each coefficient set is appended to the list xishu, which cluster, EM and
 * CalculateLikelihood read as consecutive 13-value vectors. cluster seeds the shared static para
 * array by k-means, and EM then refines it until the log-likelihood settles.
 */
using System;
using System.Collections.Generic;
namespace ExcelPlus
{
    public class VoiceMFCC
    {
        /// <summary>
        /// Used as kilohertz: InitFilt multiplies it by 1000, giving 16000 Hz, so each of the 512
        /// FFT bins spans 31.25 Hz.
        /// </summary>
        public const int FS = 16;//采样频率
        /// <summary>
        /// At 16 kHz, 320 samples make a 20 ms frame.
        /// </summary>
        public const int FrmLen = 320;//帧长320

        public const int FFTLen = 512;//FFT使用的数据长度
        public const double PI = 3.1415926536;
        public const int FiltNum = 25;//FFT分析使用的滤波器个数
        public const int PCEP = 13;//MFCC参数维数
        public const int GmmNum = 8;//GMM的混合度
        /// <summary>
        /// Start value for nearest-center searches; any real squared distance is smaller.
        /// </summary>
        public const double infinite = 1e+32;
        /// <summary>
        /// Static, so all instances share it; InitHamming rewrites the same values on every GetMFCC
        /// call.
        /// </summary>
        public static double[] Hamming = new double[FrmLen];//Hamming窗的系数
        /// <summary>
        /// Static and shared by all instances; the array starts with null elements, and cluster, EM
        /// and CalculateLikelihood all read and write through its slots.
        /// </summary>
        public static _GmmPara[] para=new _GmmPara[GmmNum];
        /// <summary>
        /// Grows by PCEP (13) values per GetMFCC call and is not cleared here; vector n occupies
        /// indices 13n to 13n+12.
        /// </summary>
        public List<double> xishu=new List<double>();
        /// <summary>
        /// buffer must hold at least FrmLen (320) samples: only the first 320 are used, and fewer
        /// throws IndexOutOfRangeException. The returned array copies all of xishu, so a second
        /// call returns 26 values, the first 13 from the earlier call.
        /// </summary>
        public double[] GetMFCC(short[] buffer)
        {
            _TWavHeader waveHead = new _TWavHeader();//wav文件头类
            double[] speech = new double[FrmLen];//320长度
            int j = 0;//帧数
            double[] FiltCoe1 = new double[FFTLen / 2 + 1];//FFT滤波器系数
            double[] FiltCoe2 = new double[FFTLen / 2 + 1];//FFT滤波器系数
            int[] Num = new int[FFTLen / 2 + 1];//FFT滤波器个数
            double[] Ef = new double[FiltNum + 1];
            // compute_fft appends to this list, so it must be empty on entry; it is cleared after
            // use.
            List<Complex> vecList = new List<Complex>();//fft计算时的临时数组
            InitHamming();//初始化汉明窗组
            InitFilt(FiltCoe1, FiltCoe2, Num);
            HammingWindow(buffer, speech);//汉明窗化后的语音数据


            compute_fft(speech, vecList);//快速傅立叶变换


            CFilt(ref speech, FiltCoe1, FiltCoe2, Num, Ef, vecList);//滤波器系数以及能量计算

            MFCC(Ef);//倒谱系数计算
            vecList.Clear();
            j++;
            double[] xi = new double[xishu.Count];
            xishu.CopyTo(xi);
            return xi;
        }
        private void InitHamming()//初始化汉明窗组
        {
            // 8·atan(1) equals 2π.
            double a = 8 * Math.Atan(1);
            for (int i = 0; i < FrmLen; i++)
            {
                // Example: i=0 gives 0.54−0.46·cos 0 = 0.08, i=319 gives cos 2π and 0.08 again,
                // and the middle of the frame approaches 1.0.
                Hamming[i] = 0.54 - 0.46 * (Math.Cos(i * a / (FrmLen - 1)));//320=FrmLen长度
            }
        }
        private void HammingWindow(short[] buf, double[] data)//汉明窗化后的语音的数据
        {
            for (int i = 0; i < FrmLen; i++)
            {
                data[i] = buf[i] * Hamming[i];
            }
        }
        /// <summary>
        /// Mean of squared samples over the first 320; each square is computed in int, and at most
        /// 32768² = 1,073,741,824 fits. Example: every sample 10 gives 100.
        /// </summary>
        private double GetSTE(short[] data)//汉明窗后的语音数据能成
        {
            int i;
            double ste = 0;
            for (i = 0; i < FrmLen; i++)
            {
                ste += data[i] * data[i];
            }
            ste /= FrmLen;
            return ste;
        }


        /// <summary>
        /// Counts sign changes between consecutive samples among the first 320. A zero sample
        /// resets po to 0, so 3, 0, −2 counts nothing, while 3, −2 counts 1.
        /// </summary>
        private int GetZcr(short[] data)//求解语音帧的过零率
        {
            int po = data[0];
            int zcr = 0;
            for (int i = 1; i < FrmLen; i++)
            {
                if ((po > 0 && data[i] < 0) || (po < 0 && data[i] > 0))
                    zcr += 1;
                po = data[i];
            }
            return zcr;
        }


        //在FFT使用时将语音数据由320维补充为512维，然后开始FFT变换过程
        private void compute_fft(double[] data, List<Complex> vecList)
        {
            // Copies 320 windowed values and then 192 zeros, giving the power-of-two length FFT
            // requires.
            for (int i = 0; i < FFTLen; i++)
            {
                if (i < FrmLen)
                {
                    Complex c = new Complex(data[i]);
                    vecList.Add(c);
                }
                else
                {
                    Complex c = new Complex(0);
                    vecList.Add(c);
                }

            }

            FFT(FFTLen, vecList);
        }
        /// <summary>
        /// Writes the binary digits of input into bit positions 0 to count−1, least significant
        /// first; higher positions are left untouched. FFT passes rising values, so earlier bits
        /// are always overwritten. Input 0 sets nothing and relies on the fresh all-false BitArray.
        /// Example: 6 clears bit 0 and sets bits 1 and 2.
        /// </summary>
        private void SetNum(System.Collections.BitArray bitArr, int input)
        {
            int[] arr = new int[32];
            int num = input;
            int count = 0;
            while (num != 0)
            {
                arr[count] = num % 2;
                num = num / 2;
                count++;
            }
            while ((count = count - 1) >= 0)
            {
                if (arr[count] == 1)
                {
                    bitArr.Set(count, true);
                }
                else
                {
                    bitArr.Set(count, false);

                }
            }

        }

        private void FFT(int ulN, List<Complex> vecList)
        {
            int M = 0;
            int n;
            // Counts the halvings of ulN−1 down to 0, which is log2(ulN) for a power of two: 512
            // gives 9.
            for (n = ulN - 1; n > 0; n = n / 2)
            {
                M++;
            }
            System.Collections.BitArray bitArrayA = new System.Collections.BitArray(32);
            int ulPA = 0;
            int ulP2 = 0;
            int ulPower2 = 0;
            // Bit-reversal reordering: ulPA is ulPower2 with its M low bits reversed. For example,
            // 1 maps to 256 and 3 maps to 384.
            for (ulPower2 = 0; ulPower2 < ulN; ulPower2++)
            {

                ulPA = 0;
                ulP2 = 1;
                SetNum(bitArrayA, ulPower2);
                for (int i = 0; i < M; i++)
                {
                    if (bitArrayA.Get(M - i - 1))//判断数组第几位是否为1，如果为1则将ulPA按照与之对应的位数求和；
                    {
                        ulPA += ulP2;
                    }
                    ulP2 *= 2;
                }

                // Swapping only when ulPA is larger exchanges each pair once and leaves
                // self-reversed indices in place.
                if (ulPA > ulPower2)
                {
                    Complex o = vecList[ulPower2];

                    vecList[ulPower2] = vecList[ulPA];
                    vecList[ulPA] = o;
                }
            }

            List<Complex> WPtr = new List<Complex>();

            // Twiddle factors W[a] = cos(2πa/N) − i·sin(2πa/N) = e^(−2πia/N) for a < N/2.
            for (uint a = 0; a < ulN / 2; a++)
            {
                WPtr.Add(new Complex(Math.Cos(2 * a * PI / ulN), (-1) * Math.Sin(2 * a * PI / ulN)));
            }


            int ulStep = 1;
            int loc = 0;
            Complex temp = new Complex();
            Complex temp1 = new Complex();
            Complex temp2 = new Complex();
            // M butterfly stages. In each stage, loc is the half-block size and ulStep the block
            // size, doubling 2, 4, … 512.
            for (uint k = 0; k < M; k++)
            {
                loc = ulStep;
                ulStep *= 2;


                for (int b = 0; b < ulN; b += ulStep)
                {
                    for (int c = 0; c < loc; c++)
                    {

                        // Twiddle index c·ulN/ulStep is always 0 in the first stage (W = 1) and
                        // equals c in the last. Results overwrite vecList in place, so after all
                        // stages vecList[k] holds DFT bin k.
                        temp = WPtr[c * ulN / ulStep] * vecList[b + c + loc];
                        temp1 = vecList[b + c] + temp;
                        temp2 = vecList[b + c] - temp;
                        vecList[b + c] = temp1;
                        vecList[b + c + loc] = temp2;
                    }
                }


            }

        }
        /// <summary>
        /// For each of bins 0 to 256, finds the band j whose edges D[j] and D[j+1] (Hz) enclose the
        /// bin frequency. It stores j in Num[i], plus two squared ramp weights: FiltCoe1 for band j
        /// and FiltCoe2 for band j+1. A holds the ramp widths.
        /// </summary>
        private void InitFilt(double[] FiltCoe1, double[] FiltCoe2, int[] Num)//FFT滤波器系数组的初始化
        {
            int i, j;

            double x;
            int[] D = new int[]{              0,  100,  200,  300,  400,  500,  600,  700,  800,  900,
                       1000, 1149, 1320, 1516, 1741, 2000, 2297, 2639, 3031, 3482,
                       4000, 4595, 5278, 6063, 6964, 8001
                };
            int[] A = new int[]{     100,  100,  100,  100,  100,  100,  100,  100,  100,  100,
                      124,  160,  184,  211,  242,  278,  320,  367,  422,  484,
                      556,  639,  734,  843,  969, 1112};
            for (i = 0; i <= FFTLen / 2; i++)
                Num[i] = 0;

            for (i = 0; i <= FFTLen / 2; i++)
            {
                // x = 16000·i/512; for example, i=10 gives 312.5 Hz.
                x = FS * 1000.0f * (double)(i) / (double)(FFTLen);
                // Every bin from 0 to 8000 Hz falls inside the 0–8001 edges. A frequency exactly
                // on an edge goes to the lower band because of the break: x=1000 (i=32) gives j=9.
                for (j = 0; j < FiltNum; j++)
                    if (x >= D[j] && x <= D[j + 1])
                    {
                        Num[i] = j;
                        // Bins below 100 Hz add nothing through FiltCoe1 to En[0], and MFCC never
                        // reads En[0] anyway.
                        if (j == 0)
                            FiltCoe1[i] = 0;
                        else
                            FiltCoe1[i] = (D[j] + A[j] - x) / (A[j]);

                        FiltCoe2[i] = (x - (D[j + 1] - A[j + 1])) / (A[j + 1]);

                        FiltCoe1[i] *= FiltCoe1[i];

                        FiltCoe2[i] *= FiltCoe2[i];

                        break;
                    }
            }
        }


        /// <summary>
        /// Zeroes En[0..25], adds each bin's power into its two neighbouring bands, then takes
        /// natural logs of bands 1 to 25.
        /// </summary>
        private void CFilt(ref double[] spdata, double[] FiltCoe1, double[] FiltCoe2, int[] Num, double[] En, List<Complex> vecList)//滤波器系数和能量的计算
        {
            int i, j;
            double temp;

            for (i = 0; i <= FiltNum; i++)
                En[i] = 0;

            // Covers bins 0 to 255, half of FFTLen, so bin 256 is excluded. Num never exceeds 24,
            // so j+1 stays within En's 26 slots.
            for (i = 0; i < 256; i++)
            {
                temp = vecList[i].real * vecList[i].real + vecList[i].imaginary * vecList[i].imaginary;//相乘再相加

                j = Num[i];
                En[j] = En[j] + FiltCoe1[i] * temp;
                En[j + 1] = En[j + 1] + FiltCoe2[i] * temp;
            }

            // Zero-energy bands are left at 0 instead of log 0 = −∞.
            for (i = 1; i <= FiltNum; i++)
                if (En[i] != 0)
                    En[i] = Math.Log(En[i]);
        }

        /// <summary>
        /// Cosine transform of the 25 log band energies into coefficients of order 1 to 13,
        /// skipping order 0. Each is divided by 10 and appended to xishu in order.
        /// </summary>
        private void MFCC(double[] En)//倒谱系数计算
        {
            int i, j;
            double[] ce = new double[PCEP];

            for (i = 0; i < PCEP; i++)
            {
                ce[i] = 0;
                for (j = 1; j <= FiltNum; j++)
                {
                    // Example: i=0, j=1 gives an angle of 0.5π/25 ≈ 0.0628 rad, and cos ≈ 0.998.
                    ce[i] = ce[i] + En[j] * Math.Cos((i + 1) * (j - 0.5f) * PI / FiltNum);
                }
                ce[i] = ce[i] / 10;
                xishu.Add(ce[i]);
            }

        }

        //子程序cluster,分段聚类,对MFCC参数进行聚类,得到高斯混合模型的初始模型
        private void cluster()
        {
            int i, j, k;
            int m = 0;
            int paranum = 0;
            // Counts whole 13-value vectors; trailing leftover values are ignored.
            int len = xishu.Count / PCEP;
            Console.Write(len);
            Console.Write("\n");

            double[,] center = new double[GmmNum, PCEP];//GMM模型聚类的中心
            double[,] Newcenter = new double[GmmNum, PCEP];//GMM模型聚类的新中心
            double[,] newvar = new double[GmmNum, PCEP];//GMM模型聚类的新方差
            double dist, disttemp;//距离的测量值
            double disterr;//距离误差

            //将xishu的参数按照GmmNum*PCEP维放入新的center里面
            for (i = 0; i < GmmNum; i++)
            {
                for (j = 0; j < PCEP; j++)
                {
                    paranum = i * PCEP + j;
                    // Seeds the 8 centers with the first 8 vectors, so xishu must hold at least
                    // 104 values.
                    center[i, j] = xishu[paranum];
                }
            }

            for (i = 0; i < GmmNum; i++)
            {
                for (j = 0; j < PCEP; j++)
                {
                    Newcenter[i, j] = 0;
                }
            }

            //循环开始聚类
            int ktemp = 0;
            double[,] ws = new double[GmmNum, PCEP];
            int[] cm = new int[GmmNum];

            // k-means, capped at 1000 passes.
            while (m < 1000)
            {
                m++;
                //对新的中心cluster的权数及和置0
                for (i = 0; i < GmmNum; i++)
                {
                    cm[i] = 0;
                    for (j = 0; j < PCEP; j++)
                    {
                        ws[i, j] = 0;
                    }
                }

                for (i = 0; i < len; i++)//按组寻找
                {
                    dist = infinite;
                    for (k = 0; k < GmmNum; k++)
                    {
                        disttemp = 0;//与聚类中心的距离初始化
                        for (j = 0; j < PCEP; j++)
                        {
                            paranum = i * PCEP + j;
                            double temp = xishu[paranum] - center[k, j];
                            disttemp += temp * temp;//计算均方差
                        }

                        // The strict comparison sends ties to the lower-index center, and the 1e32
                        // start guarantees that some center is always chosen.
                        if (disttemp < dist)//找出最近的聚类中心【算欧几里得距离】
                        {
                            dist = disttemp;
                            ktemp = k;//保存标记
                        }
                    }
                    //相应的累加该聚类中心的数量和
                    cm[ktemp] += 1;
                    for (j = 0; j < PCEP; j++)
                    {
                        paranum = i * PCEP + j;
                        ws[ktemp, j] += xishu[paranum];
                    }
                }

                for (i = 0; i < GmmNum; i++)//算出新的聚类中心～
                {
                    if (cm[i] != 0)
                    {
                        for (j = 0; j < PCEP; j++)
                        {
                            Newcenter[i, j] = ws[i, j] / cm[i];
                        }
                    }

                    // A center that drew no vectors keeps its previous position.
                    if (cm[i] == 0)
                    {
                        for (j = 0; j < PCEP; j++)
                        {
                            Newcenter[i, j] = center[i, j];//这种情况初始为聚类中心～
                        }
                    }
                }

                disterr = 0.0f;
                for (i = 0; i < GmmNum; i++)
                {
                    dist = 0;
                    for (j = 0; j < PCEP; j++)
                    {
                        double temp = Newcenter[i, j] - center[i, j];
                        dist += temp * temp;
                    }
                    dist = Math.Sqrt(dist);
                    disterr += dist;
                }
                // disterr sums the Euclidean shift of all 8 centers; the loop stops once the total
                // falls below 0.0001.
                if (disterr < 0.0001)//判断是否小于0.0001
                    break;

                for (i = 0; i < GmmNum; i++)
                {
                    for (j = 0; j < PCEP; j++)
                    {
                        center[i, j] = Newcenter[i, j];
                        Newcenter[i, j] = 0;
                    }
                }
            }

            //修改方差部分程序～
            for (i = 0; i < GmmNum; i++)
            {
                cm[i] = 0;
            }

            for (i = 0; i < GmmNum; i++)
            {
                for (j = 0; j < PCEP; j++)
                {
                    newvar[i, j] = 0.0f;
                }
            }


            // Reassigns each vector to its nearest final center and sums its squared deviation per
            // dimension.
            for (i = 0; i < len; i++)//按组合找
            {
                dist = infinite;
                for (j = 0; j < GmmNum; j++)
                {
                    disttemp = 0;
                    for (k = 0; k < PCEP; k++)
                    {
                        paranum = i * PCEP + k;
                        double temp = xishu[paranum] - center[j, k];
                        disttemp += temp * temp;
                    }

                    if (disttemp < dist)
                    {
                        dist = disttemp;
                        ktemp = j;
                    }
                }
                cm[ktemp] += 1;
                for (j = 0; j < PCEP; j++)
                {
                    paranum = i * PCEP + j;
                    newvar[ktemp, j] += (xishu[paranum] - center[ktemp, j]) * (xishu[paranum] - center[ktemp, j]);//对固定的聚类中心方差进行变换
                }


            }

            // Writes through para[i], so each of the 8 slots must already hold a _GmmPara.
            for (i = 0; i < GmmNum; i++)
            {
                if (cm[i] > 0)
                {
                    // Weight is the share of vectors in the cluster; for example, 30 of 120 gives
                    // 0.25.
                    para[i].weight = (double)(cm[i]) / (double)(len);//权重

                    for (j = 0; j < PCEP; j++)
                    {
                        // A zero variance (a one-member cluster) takes 0.001 as an empty cluster does.
                        para[i].variance[j] = newvar[i, j] > 0 ? newvar[i, j] / cm[i] : 0.001;//方差
                    }
                }

                if (cm[i] == 0)
                {
                    // A tiny weight and 0.001 variances keep the 1/√variance factors in EM and
                    // CalculateLikelihood finite.
                    para[i].weight = 1e-10;

                    for (j = 0; j < PCEP; j++)
                    {
                        para[i].variance[j] = 0.001;
                    }
                }

                for (j = 0; j < PCEP; j++)
                {
                    para[i].mean[j] = center[i, j];
                }
            }
        }


        //算法的EM过程处理
        void EM()
        {
            int i, j, k;
            double dis=0;

            double past_llhood = 0;
            double llhood;
            int len = xishu.Count / PCEP;
            int m = 0;

            double M_step;
            double fenmu;
            double temp;
            double temp1;
            // 2π.
            double value=8*Math.Atan(1);
            double[] E_step = new double[GmmNum];
            double[] Sum = new double[GmmNum];
            double[,] Mean = new double[GmmNum, PCEP];
            double[,] Variance = new double[GmmNum, PCEP];
            double T_small = 1e-100;

            // The likelihood is computed before each pass, and passes continue while its change
            // per vector exceeds 0.0005. past_llhood starts at 0, so the first test uses
            // |llhood|/len; m only counts passes.
            for(llhood=CalculateLikelihood();Math.Abs(past_llhood-llhood)/len>0.0005;past_llhood=llhood,llhood=CalculateLikelihood())
            {
                m++;
                for (i = 0; i < GmmNum; i++)
                {
                    Sum[i] = 0;

                    for (j = 0; j < PCEP; j++)
                    {
                        Mean[i, j] = 0;
                        Variance[i, j] = 0;
                    }
                }


                for (i = 0; i < len; i++)
                {
                    M_step = 0;

                    for (j = 0; j < GmmNum; j++)
                    {
                        //E_step为某高斯混合单元在最优化下的权数，temp为指数部分，Sum为某混合独立单元权数的累加
                        temp = 0;
                        fenmu = 1;
                        // Diagonal Gaussian: temp sums −(x−μ)²/(2σ²), and fenmu multiplies 1/σ
                        // over all 13 dimensions.
                        for (k = 0; k < PCEP; k++)
                        {
                            int xb = i * PCEP + k;

                            dis = (xishu[xb] - para[j].mean[k]);
                            temp1 = dis * dis;
                            temp1 /= (2 * para[j].variance[k]);
                            temp -= temp1;
                            fenmu /= Math.Sqrt(para[j].variance[k]);

                        }
                        temp = Math.Exp(temp) * fenmu;
                        // The √(2π) factor is applied once and is the same for every component, so
                        // it cancels in E_step[j]/M_step.
                        temp = temp / Math.Sqrt(value);

                        // An exponent that underflows to 0 is replaced by 1e-100, so M_step stays
                        // positive and the divisions below are defined.
                        if (temp == 0) temp = T_small;
                        E_step[j] = temp * para[j].weight;

                        M_step += E_step[j];
                    }

                    //对权数，均值，方差的计算
                    for (j = 0; j < GmmNum; j++)
                    {
                        // E_step[j]/M_step is component j's share of vector i; the shares of all 8
                        // components sum to 1.
                        Sum[j] += E_step[j] / M_step;

                        for (k = 0; k < PCEP; k++)
                        {
                            int xb = i * PCEP + k;

                            Mean[j, k] += (E_step[j] * xishu[xb]) / M_step;
                            // Deviations are measured from para[j].mean as it was before this
                            // pass.
                            Variance[j, k] += (E_step[j] * (xishu[xb] - para[j].mean[k]) * (xishu[xb] - para[j].mean[k])) / M_step;
                        }
                    }
                }


                for (i = 0; i < GmmNum; i++)
                {
                    // The new weight is the average share, and means and variances are normalised
                    // by each component's total share Sum[i].
                    para[i].weight = Sum[i] / len;
                    for (j = 0; j < PCEP; j++)
                    {
                        para[i].mean[j] = Mean[i, j] / Sum[i];
                        para[i].variance[j] = Variance[i, j] / Sum[i];

                    }
                }               
            }
        }




        //计算当前模型参数下的对数似然值
        private double CalculateLikelihood()
        {
            int i, j, k;
            double value, c, f, e;
            double log_likelihood = 0;
            double T_small = 1e-100;
            double twoPI = 8 * Math.Atan(1);

            // Sums, over whole vectors, the natural log of the weighted mixture density, scaled
            // the same way as in EM.
            int vectornum = xishu.Count / PCEP;
            for (i = 0; i < vectornum; i++)
            {
                value = 0;
                for (j = 0; j < GmmNum; j++)
                {
                    e = 0;
                    f = 1;//f相当运算在外面
                    for (k = 0; k < PCEP; k++)
                    {
                        int xb = i * PCEP + k;

                        c = (xishu[xb] - para[j].mean[k]);

                        double temp = c * c;
                        temp /= (2 * para[j].variance[k]);
                        e -= temp;
                        f /= Math.Sqrt(para[j].variance[k]);                        

                    }
                    e = Math.Exp(e) * f;
                    e = e / Math.Sqrt(twoPI);

                    // Underflow is floored at 1e-100 so that Math.Log never receives 0.
                    if (e == 0) e = T_small;

                    value += e * para[j].weight;
                }

                log_likelihood += Math.Log(value);
            }
            return log_likelihood;
        }


        public void WritePara()
        {
        }
    }

    public class _GmmPara
    {
        public double weight;
        /// <summary>
        /// Both arrays are sized 13 to match VoiceMFCC.PCEP, which indexes them up to 12.
        /// </summary>
        public double[] mean=new double[13];
        public double[] variance=new double[13];
        int PCEP = 13;//MFCC参数维数
    }
}
