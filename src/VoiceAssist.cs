/*
 * Runs voice input for a grid through the System.Speech recognizer: a command grammar is loaded
 * first, then one grammar per voice library, and only those tied to the active column stay enabled
 * while recognition runs continuously. Recognition events gather alternates; MergeResult dedupes
 * and ranks them and runs command words, otherwise a pool-thread countdown enters the result into
 * the grid unless a newer step supersedes it. A second path analyses recorded audio and ranks
 * library voices by template difference. Libraries persist in one file with a fixed-offset binary
 * layout. CheckSpeechRecognizer must create the engine before Initializer.
 */
using Excel;
using System;
using System.Collections.Generic;
using System.Speech.Recognition;
using System.Speech.Synthesis;
using System.Windows.Forms;
using System.IO;
using FlexCell.Win;
using System.Globalization;
using System.Threading;
namespace ExcelPlus
{
    class VoiceAssist
    {
        List<Word> words = new List<Word>();
        LibraryVoices libraries = new LibraryVoices();
        /// <summary>
        /// Orders merged phrases in MergeResult; the first two strings after that sort are the only
        /// ones checked for commands.
        /// </summary>
        CompareRecognizedPhrase compareRecognizedPhrase;
         MyGrid grid;
       int colNum;
         LibraryVoice selectedLib;
         SpeechRecognitionEngine speechRecognitionEngine;
        frmMain fMain;
        public frmDict fDict = null;
        /// <summary>
        /// WriteWav writes to this relative name, so the file lands in the process's current
        /// directory; ReadWav opens the same name from its own literal.
        /// </summary>
        string voiceFile = "语音库.wav";
        /// <summary>
        /// Recorder bracketed by End and Begin in AddRecording and GetRecognizedResults; it must be
        /// set before Recording or either of those is used.
        /// </summary>
        Record record;
        /// <summary>
        /// Last analysed voice; Match calls MatchTemplate on it, so it must hold the utterance
        /// being matched, as GetRecognizedResults arranges.
        /// </summary>
        Voice voice;
        bool recording = false;
        bool isCancelAutoInput = true;//开始时没有自动输入在进行
        /// <summary>
        /// Generation counter for auto-input: StartAutoInput and CancelAutoInputResult each bump
        /// it, and a waiting worker gives up once the value no longer equals the one it was queued
        /// with.
        /// </summary>
        int step=0;
        /// <summary>
        /// Both are reset in StartAutoInput; the worker adds stepValue to progressValue each tick
        /// and stops when it reaches Ins.intWaitTime.
        /// </summary>
        int progressValue;//进度条值
        int stepValue;//进度条
        /// <summary>
        /// Alternates of the current utterance: cleared on SpeechDetected, then appended by every
        /// hypothesis, recognized and rejected event, so the same text usually appears several
        /// times before MergeResult.
        /// </summary>
        List<System.Speech.Recognition.RecognizedPhrase> recognizedResults = new List<System.Speech.Recognition.RecognizedPhrase>();
        /// <summary>
        /// Deduped, sorted texts of the last utterance; shown in the dictionary window or grid and
        /// checked by ProcessCommand.
        /// </summary>
        List<string> recognizedStrings = new List<string>();

        /// <summary>
        /// Reused by every Match call: it is cleared and refilled, and GetRecognizedResults returns
        /// this same list, so an earlier caller's list changes on the next call.
        /// </summary>
        List<string> resultTexts;
        List<RecognizedResult> results;//匹配结果
        CompareResult compareResult = null;
        /// <summary>
        /// These phrases form the command grammar and must equal the case labels in ProcessCommand
        /// for a recognized command to run.
        /// </summary>
        string[] commands = { "确定", "取消","保存","保存并退出"};

        internal MyGrid Grid
        {
            get { return grid; }
            set { grid = value; }
        }
        public SpeechRecognitionEngine SpeechRecognitionEngine
        {
            get { return speechRecognitionEngine; }
            set { speechRecognitionEngine = value; }
        }
        public VoiceAssist()
        {
            fMain = Ins.fM;
            compareRecognizedPhrase = new CompareRecognizedPhrase();
        }
        /// <summary>
        /// 加载语音库集
        /// </summary>
        internal LibraryVoices Libraries
        {
            get
            {
                return libraries;
            }
            set
            {
                libraries = value;
            }
        }
        public LibraryVoice SelectedLib
        {
            get { return selectedLib; }
            set
            {
                selectedLib = value;
            }
        }
        public Record Record { get { return record; } set { record = value; } }
        public bool Recording
        {
            get { return recording; }
            set
            {
                // Setting the current value again is a no-op, so the recorder only gets
                // StartRecording or StopRecording on a real change.
                if (recording == value)
                    return;
                recording = value;
                if (recording)
                    record.StartRecording();
                else
                    record.StopRecording();
            }
        }
        /// <summary>
        /// 向语音条目添加录音
        /// </summary>
        /// <param name="row"></param>
        public void AddRecording(int row)
        {
            // Row is one-based: row 1 maps to Voices[0], and a row past the last voice is ignored.
            if (row > selectedLib.Voices.Count)
                return;
            if (string.IsNullOrEmpty(selectedLib.Voices[row - 1].Text))
                return;
            // The recorder is ended before its result is read and begun again afterwards, the same
            // bracket GetRecognizedResults uses, so capture resumes for the next take.
            record.End();
            voice = selectedLib.Voices[row - 1];
          
            voice.SoundData = record.GetResult;
               
            // Analysis builds the VoiceItems that Match compares against later input.
            voice.Analyse();
            record.Begin();
        }
        /// <summary>
        /// 识别语音结果，并且返回相应的结果字符串
        /// </summary>
        /// <param name="intLibs"></param>
        /// <returns></returns>
        public List<string> GetRecognizedResults(List<int> intLibs)
        {
            // The capture becomes a fresh Voice stored in the field, since Match reads that field
            // when calling MatchTemplate; the returned list is resultTexts itself.
            record.End();
            voice= new Voice(record.GetResult);
            voice.Analyse();
            Match(voice.VoiceItems, intLibs);
            record.Begin();
            return resultTexts;
        }
        /// <summary>
        /// 检查是否安装语音引擎
        /// </summary>
        /// <returns></returns>
        public bool CheckSpeechRecognizer()
        {
            try
            {
                // The engine needs a recognizer for the culture in Ins.stringLanguage; if
                // construction throws, the message is shown, false is returned and the field keeps
                // its earlier value.
                speechRecognitionEngine = new SpeechRecognitionEngine(new CultureInfo(Ins.stringLanguage));
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "ExcelPlus", MessageBoxButtons.OK, MessageBoxIcon.Question);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 初始化语音识别引擎，准备识别语音
        /// </summary>
        public void Initializer()
        {
            // Grammars must be loaded before ChooseGrammar, which enables Grammars[0] assuming
            // LoadGrammars put the command grammar there.
            grid = Ins.SelectedGrid;
            LoadGrammars();
            speechRecognitionEngine.RequestRecognizerUpdate();
            // Caps the alternates per result, so each hypothesis or final event adds at most five
            // phrases to recognizedResults.
            speechRecognitionEngine.MaxAlternates = 5;
            // The dictionary window is used without null checks below, so it exists and shows
            // whenever recognition runs.
            if (fDict == null || fDict.IsDisposed)
                fDict = new frmDict(this);
            fDict.Show(Ins.fM);
            ChooseGrammar(grid.ActiveCell.Col);
            speechRecognitionEngine.SpeechHypothesized += new EventHandler<SpeechHypothesizedEventArgs>(speechRecognitionEngine_SpeechHypothesized);
            speechRecognitionEngine.SpeechDetected += new EventHandler<SpeechDetectedEventArgs>(speechRecognitionEngine_SpeechDetected);
            speechRecognitionEngine.SpeechRecognitionRejected += new EventHandler<SpeechRecognitionRejectedEventArgs>(speechRecognitionEngine_SpeechRecognitionRejected);

            speechRecognitionEngine.SpeechRecognized += new EventHandler<SpeechRecognizedEventArgs>(speechRecognitionEngine_SpeechRecognized);
            // Multiple mode keeps recognizing after each result until RecognizeAsyncCancel, so
            // every utterance raises the handlers above.
            speechRecognitionEngine.SetInputToDefaultAudioDevice();
           speechRecognitionEngine.RecognizeAsync(RecognizeMode.Multiple);
        }
        /// <summary>
        /// 根据列内容展现语法，并且重新进行识别
        /// </summary>
        /// <param name="colNum"></param>
        public void ChooseGrammar(int colNum)
        {
            // Three cases pick the grammars: no column or VoiceId 0 enables the grid's libraries,
            // a negative id disables them all, and a positive id enables just that library's
            // grammar. Each case then re-enables Grammars[0] so command words stay audible; an
            // unknown positive id returns with grammars untouched. Example: VoiceId 3 whose
            // library text is X leaves only grammar X and the command grammar enabled.
            Col col=grid.cols.GetColByNum(colNum);
            if(col==null)
            {
                ChooseGrammar();
                this.speechRecognitionEngine.Grammars[0].Enabled = true;
                return;
            }
            int id = col.VoiceId;
            if (id == 0)
            {
                ChooseGrammar();
                this.speechRecognitionEngine.Grammars[0].Enabled = true;
                return;
            }
            if (id < 0)
            {
                ChooseGrammar(false);
                this.speechRecognitionEngine.Grammars[0].Enabled = true;
                return;
            }
            LibraryVoice lv = libraries.GetElementById(id);
            if (lv == null)
                return;
           
                // Grammars are named after library Text, so every loaded grammar sharing that text
                // is enabled.
                foreach (Grammar g in this.speechRecognitionEngine.Grammars)
            {
                if (g.Name == lv.Text)
                {
                    g.Enabled = true;
                }
                else
                    g.Enabled = false;
            }
            this.speechRecognitionEngine.Grammars[0].Enabled = true;
            if (fDict != null && !fDict.IsDisposed && fDict.IsHandleCreated)
                fDict.UpdateDict(lv.Text);
        }
        /// <summary>
        /// 更新语法
        /// </summary>
        /// <param name="name"></param>
        public void UpdateGrammar(string name)
        {
            // Rebuilds one library's grammar after its words change: the grammar with that name is
            // unloaded, a new one is built from the library with the same Text and loaded, and the
            // column selection is reapplied so its enabled state fits the active column. The loop
            // ends at the first matching grammar, so enumeration does not resume after the unload;
            // with no match nothing happens.
            foreach (Grammar g in this.speechRecognitionEngine.Grammars)
            {
                if (g.Name == name)
                {
                    speechRecognitionEngine.UnloadGrammar(g);
                    foreach (LibraryVoice  lv in libraries)
                    {
                        if (lv.Text == name)
                        {
                            List<string> phrases = new List<string>();
                            foreach (Voice v in lv.Voices)
                            {
                                phrases.Add(v.Text);
                            }
                            // Same placeholder as LoadGrammars, so an emptied library still has a
                            // grammar under its name.
                            if (phrases.Count == 0)
                                phrases.Add("词典中至少保留一个词");
                            Choices choices = new Choices(phrases.ToArray());
                            GrammarBuilder grammarBuilder = new GrammarBuilder(choices);
                            Grammar grammar = new Grammar(grammarBuilder);
                            grammar.Name = lv.Text;
                            // Library grammars weigh 0.6 against the command grammar's 1.0,
                            // matching LoadGrammars.
                            grammar.Weight = 0.6f;
                            speechRecognitionEngine.LoadGrammar(grammar);

                            ChooseGrammar(grid.ActiveCell.Col);
                        }
                    }
                    break;
                }
                
            }
        }
        /// <summary>
        /// 禁用所有语法并更新词典显示
        /// </summary>
        /// <param name="flag"></param>

    public void ChooseGrammar(bool flag)
        {
            // The flag is not read; every grammar, the command grammar included, is disabled, and
            // ChooseGrammar(int) re-enables Grammars[0] afterwards.
            foreach (Grammar g in this.speechRecognitionEngine.Grammars)
            {
                g.Enabled = false;
            }
            if (fDict != null && !fDict.IsDisposed && fDict.IsHandleCreated)
                fDict.UpdateDict();
        }
        /// <summary>
        /// 选择某些语法
        /// </summary>
        public void ChooseGrammar()
        {
            // With no library ids the method returns before touching grammars or the dictionary
            // window; otherwise grid.UpdateDictName refreshes lvNames and only grammars named
            // there stay enabled.
            if (grid.intLibs.Count == 0)
                return;
            grid.UpdateDictName();
            foreach (Grammar g in this.speechRecognitionEngine.Grammars)
            {
                if (grid.lvNames.Contains(g.Name))
                {
                    g.Enabled = true;
                }
                else
                    g.Enabled = false;
            }
            // fDict is dereferenced without a null check here, so it must already exist, as
            // Initializer ensures.
            if (!fDict.IsDisposed && fDict.IsHandleCreated)
                fDict.UpdateDict(grid.lvNames);
        }
        /// <summary>
        /// 加载所有语法
        /// </summary>
        public void LoadGrammars()
        {
           

            // The command grammar is loaded first so it sits at Grammars[0], which ChooseGrammar
            // re-enables by index; then each library gets a grammar named by its Text. phrases is
            // cleared and reused per library, which leaves earlier Choices intact because ToArray
            // hands each a copy.
            List<string> phrases = new List<string>();
            Choices choices = new Choices(commands );
            GrammarBuilder grammarBuilder = new GrammarBuilder(choices);
            Grammar grammar = new Grammar(grammarBuilder);
            grammar.Name = "语音命令";
            grammar.Enabled = true;
            grammar.Weight = 1f;
            speechRecognitionEngine.LoadGrammar(grammar);
            foreach (LibraryVoice lv in libraries)
            {
                 phrases.Clear();
                foreach (Voice v in lv.Voices)
                {
                    phrases.Add(v.Text);
                }
                // A library with no words gets a grammar of a placeholder, as UpdateGrammar gives it, so
                // words added later reach it by name.
                if (phrases.Count == 0)
                    phrases.Add("词典中至少保留一个词");
                 choices = new Choices(phrases.ToArray());
                 grammarBuilder = new GrammarBuilder(choices);
                 grammar = new Grammar(grammarBuilder);
                grammar.Name = lv.Text;
                grammar.Weight = 0.6f;
                 speechRecognitionEngine.LoadGrammar(grammar);
               
            }
           
        }
        /// <summary>
        /// 暂停语音识别
        /// </summary>
        public void StopRecognizeAsync()
        {
            // RecognizeAsyncCancel ends recognition without waiting for the current utterance to
            // finish.
            speechRecognitionEngine.RecognizeAsyncCancel();
            Ins.fM.lbl_Voice.Text = "暂停聆听";
        }
        /// <summary>
        /// 开始语音识别
        /// </summary>
        public void StartRecognizeAsync()
        {
            // Restarts continuous recognition with the grammars and handlers already set by
            // Initializer.
            speechRecognitionEngine.RecognizeAsync(RecognizeMode.Multiple);
            Ins.fM.lbl_Voice.Text = "正在聆听";
        }
        /// <summary>
        /// 取消语音识别
        /// </summary>
        public void CancelRecognize()
        {
            // The engine is disposed but the field still references it, so CheckSpeechRecognizer
            // must build a new engine before Initializer can run again.
            if (speechRecognitionEngine != null)
            {
                speechRecognitionEngine.RecognizeAsyncCancel();
                speechRecognitionEngine.Dispose();
                colNum = 0;
            }
        }
        private void speechRecognitionEngine_AudioSignalProblemOccurred(object sender, System.Speech.Recognition.AudioSignalProblemOccurredEventArgs e)
        {
           
            e.AudioSignalProblem.ToString();
        }
        private void speechRecognitionEngine_SpeechDetected(object sender, SpeechDetectedEventArgs e)
        {
            // A new utterance starts, so alternates gathered for the previous one are dropped
            // here.
            recognizedResults.Clear();
        }
        private void speechRecognitionEngine_SpeechHypothesized(object sender, SpeechHypothesizedEventArgs e)
        {


            // Every hypothesis adds its alternates; the repeats this causes are removed later by
            // MergeResult.
            foreach (RecognizedPhrase result in e.Result.Alternates)
            {
                recognizedResults.Add(result);
            }
        }

        /// <summary>
        /// 成功识别语音事件函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void speechRecognitionEngine_SpeechRecognized(object sender, SpeechRecognizedEventArgs e)
        {
            // Final alternates join the hypotheses gathered since SpeechDetected before merging.
            foreach (RecognizedPhrase result in e.Result.Alternates)
            {
                recognizedResults.Add(result);
            }
            // null means a command was executed or nothing was heard, so no countdown or result
            // display follows.
            if (MergeResult() == null)
                return;
            // The countdown starts first, then results go to the dictionary window or, when it is
            // gone, straight to the grid.
            StartAutoInput();
            if (!fDict.IsDisposed && fDict.IsHandleCreated)
                fDict.ShowRecognizedResult(recognizedStrings);
            else
            {
                grid.SetSpeechRecognizedResult(recognizedStrings);
            }
        }
        private void speechRecognitionEngine_SpeechRecognitionRejected(object sender, SpeechRecognitionRejectedEventArgs e)
        {
            // Rejected speech is handled like recognized speech, so low-confidence alternates are
            // still shown and can be auto-input.
            foreach (RecognizedPhrase result in e.Result.Alternates)
            {
                recognizedResults.Add(result);
            }
            if (MergeResult() == null)
                return;
            StartAutoInput();
            if (!fDict.IsDisposed && fDict.IsHandleCreated)
                fDict.ShowRecognizedResult(recognizedStrings);
            else
            {
                grid.SetSpeechRecognizedResult(recognizedStrings);
            }
        }
        /// <summary>
        /// 执行语音命令
        /// </summary>
        /// <returns></returns>
        public bool ProcessCommand()
        {
            // Only the two best-ranked merged strings are checked for a command word. An utterance
            // that gave no text at all is taken as handled: nothing is shown and nothing is input.
            if (recognizedStrings.Count == 0)
                return true;
            // Example: merged strings [保存, 保持] save the document and return true; [X, 确定] click
            // the dictionary's OK button through the second check.
            switch(recognizedStrings[0])
            {
                case "确定":
                    fDict.btn_ok.PerformClick();
                    fDict.btn_ok.Focus();
                    return true;
                case "取消":
                    fDict.btn_cancel.PerformClick();
                    fDict.btn_cancel.Focus();
                    return true;
                case "保存":
                    Ins.doc.Save(false);
                    return true;
                case "保存并退出":
                     // Saves before closing Ins.fM, so the close happens after the document is
                     // written.
                     Ins.doc.Save(false);
                     Ins.fM.Close();
                    return true;
            }
            // A single non-command string returns false so the caller shows it.
            if (recognizedStrings.Count == 1)
                return false;
            switch (recognizedStrings[1])
            {
                case "确定":
                    fDict.btn_ok.PerformClick();
                    fDict.btn_ok.Focus();
                    return true;
                case "取消":
                    fDict.btn_cancel.PerformClick();
                    fDict.btn_cancel.Focus();
                    return true;
                case "保存":
                    Ins.doc.Save(false);
                    return true;
                case "保存并退出":
                    Ins.doc.Save(false);
                    Ins.fM.Close();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 合并识别结果集
        /// </summary>
        public List<string> MergeResult()
        {
            // Deduplicates by text, keeping the first phrase seen for each text; phrases with
            // empty or null text are never treated as duplicates and all stay. Example: texts A,
            // B, A, C give A, B, C before sorting. The sorted texts replace recognizedStrings, and
            // null is returned when ProcessCommand handled them, which the event handlers treat as
            // stop.
            bool isDuplicate=false;
            List<RecognizedPhrase> result = new List<RecognizedPhrase>();
            foreach (RecognizedPhrase recog in recognizedResults)
            {
                isDuplicate=false;
                for (int i = 0; i < result.Count; i++)
                {
                    if(!string.IsNullOrEmpty(recog.Text)&&result[i].Text == recog.Text)
                    {
                        isDuplicate = true;
                        break;
                    }
                }
                if (!isDuplicate)
                {
                    result.Add(recog); 
                    continue;
                }
            }
            result.Sort(compareRecognizedPhrase);
            recognizedStrings.Clear();
            foreach (RecognizedPhrase res in result)
            {
                recognizedStrings.Add(res.Text);
            }
            if (ProcessCommand())
                return null;
            return recognizedStrings;
        }

        /// <summary>
        /// 是否取消自动输入结果
        /// </summary>
        public bool IsCancelAutoInput
        {
            get { return isCancelAutoInput; }
            set
            {
                isCancelAutoInput = value;
            }
        }
        /// <summary>
        /// 开始自动输入识别结果,计算步长
        /// </summary>
        public void StartAutoInput()
        {
            // Bumping step makes any worker from an earlier utterance quit at its next check.
            // Example: Ins.intWaitTime 2010 gives stepValue 100 by integer division by 20; the
            // worker ticks while progress is 0 through 2000, 21 ticks of 100 ms, and the bar's
            // last step is clamped at 2010.
            isCancelAutoInput = false;
            step++;
            progressValue = 0;
            stepValue = Ins.intWaitTime / 20;
            if (!fDict.IsDisposed && fDict.IsHandleCreated)
            {
                fDict.progressBar1.Value = 0;
                fDict.progressBar1.Maximum = Ins.intWaitTime;
                fDict.progressBar1.Step = stepValue;
                fDict.btn_ok.Focus();
            }
            // The step value travels as state so the worker knows which generation it serves.
            ThreadPool.QueueUserWorkItem(WaitAutoInput,step);
        }
        /// <summary>
        /// 等待一段时间自动输入对话框内相应数目内容或按钮点击事件
        /// </summary>
        public void WaitAutoInput(object state)
        {

            // Runs on a pool thread: each tick advances the bar on the window's UI thread via
            // Invoke, which blocks until it runs, then sleeps stepValue ms. After each sleep a
            // changed step ends the wait without input, so a cancel takes effect up to one tick
            // late; a full countdown calls ExecuteInputResult.
            DEG del = new DEG(delegate
            {
                // Math.Min keeps Value within Maximum when the last step overshoots; ProgressBar
                // throws for a Value above Maximum.
                fDict.progressBar1.Value = Math.Min(fDict.progressBar1.Value + stepValue, fDict.progressBar1.Maximum);
            });
            int queuedStep=(int)state;
            while (progressValue < Ins.intWaitTime)
            {
                if (!fDict.IsDisposed && fDict.IsHandleCreated)
                {
                    fDict.Invoke(del);
                }
                progressValue += stepValue;
                Thread.Sleep(stepValue);
                if (queuedStep != step)
                    return;
            }
            ExecuteInputResult();
        }
        /// <summary>
        /// 取消进度条自动填充
        /// </summary>
        public void CancelAutoInputResult()
        {
            // Bumping step is what stops the waiting worker; it never reads isCancelAutoInput,
            // which only reports state through the property.
            step++;
            isCancelAutoInput = true;
            fDict.btn_cancel.Focus();
        }
        /// <summary>
        /// 执行识别结果的输入
        /// </summary>
        public void ExecuteInputResult()
        {
            // Called from the worker thread, so the grid update is marshalled to the grid's UI
            // thread with Invoke.
            DEG del = new DEG(delegate
            {
                Grid.ExecuteSpeechRecognizedResult(); 
            });
            Grid.Invoke(del);
        }
        /// <summary>
        /// 更新语音库集
        /// </summary>
        /// <param name="firstRow"></param>
        /// <param name="lastRow"></param>
        /// <param name="firstCol"></param>
        /// <param name="lastCol"></param>
         public  void UpdateVoiceLibrary(MyGrid grid,int firstRow, int lastRow, int firstCol, int lastCol, LibraryVoice lib)
         {
             // Scans the inclusive cell rectangle, trims each text, skips empty cells and texts
             // already in lib, including ones added earlier in the same scan, and adds a Voice
             // with only its text set. Example: cells 'ab ', 'ab' and '' add one voice ab. Loaded
             // grammars stay as they are; UpdateGrammar rebuilds a library's grammar from its
             // voices.
             string text;
             bool isDuplicate;
             for (int i = firstRow; i <= lastRow; i++)
            {
                for (int j = firstCol; j <= lastCol; j++)
                {

                    text = grid.Cell(i, j).Text.Trim();
                    if (string.IsNullOrEmpty(text))
                        continue; ;
                    isDuplicate = false;
                    foreach (Voice v in lib.Voices)
                    {
                        if (v.Text == text)
                        {
                            isDuplicate = true;
                            break;
                        }
                    }

                    if (isDuplicate)
                        continue;
                    Voice voice = new Voice();
                    voice.Text = text;
                    lib.Voices.Add(voice);
                   
                }
            }
        }
        /// <summary>
        /// For each library id, every voice with the same VoiceItems count as the input is scored;
        /// voices with another count are left out of the result entirely. Item i of the input is
        /// matched against item i of the template through the voice field's MatchTemplate, the
        /// distance is stored on the template item, and CalculateDifference folds them into
        /// Difference. Results sort by ascending difference. selectedLib ends up as the last
        /// library in intLibs.
        /// </summary>
        public System.Collections.Generic.List<string> Match(VoiceItems voiceItems, List<int> intLibs)
        {
            if (results == null)
                 results= new List<RecognizedResult>();
            else
                results.Clear();
            if (compareResult == null)
                compareResult = new CompareResult();
            if (resultTexts == null)
                resultTexts = new List<string>();
            else
                resultTexts.Clear();
            double minDistance = double.MaxValue;
           foreach (int id in intLibs)
           {
               selectedLib = libraries.GetElementById(id);
            foreach (Voice sound in selectedLib.Voices)
            {

                if (voiceItems.Count == sound.VoiceItems.Count)
                {
                    for (int i = 0; i < voiceItems.Count; i++)
                    {
                        minDistance = voice.MatchTemplate(sound.VoiceItems, voiceItems, i, i);
                        // Distances are written onto the library's own items, so each Match call
                        // overwrites the previous values.
                        sound.VoiceItems[i].Distance = minDistance;
                    }
                    sound.VoiceItems.CalculateDifference();
                    RecognizedResult r = new RecognizedResult(sound.VoiceItems.Difference, sound.Text);
                    results.Add(r);
                }
                }
            }
            results.Sort(compareResult);
            for(int i=0, k=results.Count;i<k;i++)
            {
                resultTexts.Add(results[i].Text);
            }
            return resultTexts;
        }
        /// <summary>
        /// Layout, which ReadWav mirrors: the int 327 at offset 8 and the library count at 12, then
        /// from 32 one block per library (8 skipped bytes, id, voice count, name length, 12
        /// skipped, name chars), each followed by its voices (8 skipped, item count, 20 skipped,
        /// text, tag, sample count, samples) and each voice's items (32 skipped, tone, offset,
        /// length, MFCC doubles, 156 skipped). Skipped bytes are never written by this code.
        /// OpenOrCreate does not truncate, so a shorter write leaves an older tail that ReadWav
        /// never reaches.
        /// </summary>
        public void WriteWav()
        {
            using (BinaryWriter writer = new BinaryWriter(File.Open(voiceFile, FileMode.OpenOrCreate)))
            {
                writer.Seek(8, SeekOrigin.Begin);
                writer.Write(327);
                writer.Write(libraries.Count);
                writer.Seek(32, SeekOrigin.Begin);
                foreach (LibraryVoice lv in libraries)
                {
                    writer.Seek(8, SeekOrigin.Current);
                    writer.Write(lv.Id);
                    writer.Write(lv.Voices.Count);
                    // Lengths count characters, matching ReadChars on the reading side, not bytes.
                    writer.Write(lv.Text.Length);
                    writer.Seek(12, SeekOrigin.Current);
                    writer.Write(lv.Text.ToCharArray());
                    foreach (Voice v in lv.Voices)
                    {
                        writer.Seek(8, SeekOrigin.Current);
                        if (v.VoiceItems == null)
                            writer.Write(0);
                        else
                            writer.Write(v.VoiceItems.Count);
                        writer.Seek(20, SeekOrigin.Current);
                        writer.Write(v.Text.Length);
                        writer.Write(v.Text.ToCharArray());
                        writer.Write(v.Tag.Length);
                        if (v.Tag.Length > 0)
                        {
                            writer.Write(v.Tag.ToCharArray());
                        }
                        // A zero sample count means neither samples nor items follow; ReadWav then
                        // stops reading this voice, whatever item count was written.
                        if (v.SoundData == null || v.SoundData.Length == 0)
                        {
                            writer.Write(0);
                        }
                        else
                        {
                            writer.Write(v.SoundData.Length);
                            // Samples are written as 2-byte shorts and read back with ReadInt16.
                            foreach (short s in v.SoundData)
                                writer.Write(s);
                            foreach (VoiceItem item in v.VoiceItems)
                            {
                                writer.Seek(32, SeekOrigin.Current);
                                writer.Write(item.Tone);
                                writer.Write(item.Offset);
                                writer.Write(item.Length);
                                // ReadWav reads exactly 39 doubles per item, so the file reads
                                // back aligned only when each MfccArray has 39 entries.
                                foreach (double d in item.MfccArray)
                                {
                                    writer.Write(d);
                                }
                                writer.Seek(156, SeekOrigin.Current);
                            }
                        }
                    }
                }


                writer.Close();
            }
        }
        public void ReadWav()
        {
            // Libraries are cleared first, so a missing file leaves an empty set. The int at
            // offset 8 is not checked; reading starts with the count at 12.
            libraries.Clear();
            string strPath = "语音库.wav";
            if(!File.Exists(strPath))
            {
                return;
            }
            using (BinaryReader reader = new BinaryReader(File.Open(strPath, FileMode.Open)))
            {
                reader.BaseStream.Seek(12, SeekOrigin.Begin);
              int count = reader.ReadInt32();
              reader.BaseStream.Seek(32, SeekOrigin.Begin);
                for (int i = 0; i < count; i++)
                {
                    reader.BaseStream.Seek(8, SeekOrigin.Current);
                    LibraryVoice lib = new LibraryVoice();
                    lib.Id =  reader.ReadInt32();
                    int voicesCount = reader.ReadInt32();
                    int textLength = reader.ReadInt32();
                    reader.BaseStream.Seek(12, SeekOrigin.Current);
                    lib.Text = new string(reader.ReadChars(textLength));
                    for (int j = 0; j < voicesCount; j++)
                    {
                        Voice v = new Voice();
                        reader.BaseStream.Seek(8, SeekOrigin.Current);
                        int voiceItemCount = reader.ReadInt32();
                        reader.BaseStream.Seek(20, SeekOrigin.Current);
                        textLength = reader.ReadInt32();
                        v.Text = new string(reader.ReadChars(textLength));
                        textLength = reader.ReadInt32();
                        if (textLength > 0)
                            v.Tag = new string(reader.ReadChars(textLength));
                        int length = reader.ReadInt32();
                        if (length == 0)
                        {
                            // No samples: the voice keeps only its text and tag, with no items
                            // read.
                            lib.Voices.Add(v);
                            continue;
                        }
                        short[] soundData = new short[length];
                        for (int m = 0; m < length; m++)
                        {
                            soundData[m] = reader.ReadInt16();
                        }
                        v.SoundData = soundData;
                        VoiceItem item;
                        double[] mfccArray;

                        for (int k = 0; k < voiceItemCount; k++)
                        {
                            item = new VoiceItem();
                            reader.BaseStream.Seek(32, SeekOrigin.Current);
                            item.Tone = reader.ReadInt32();
                            item.Offset = reader.ReadInt32();
                            item.Length = reader.ReadInt32();
                            // Fixed at 39 to match WriteWav's layout, after which the 156 padding
                            // bytes are skipped.
                            mfccArray = new double[39];
                            for (int n = 0; n < 39; n++)
                            {
                                mfccArray[n] = reader.ReadDouble();
                            }
                            item.MfccArray = mfccArray;
                            reader.BaseStream.Seek(156, SeekOrigin.Current);
                            v.VoiceItems.Add(item);
                        }
                        lib.Voices.Add(v);
                    }
                    libraries.Add(lib);
                }
                reader.Close();
            }
        }
    }
}
