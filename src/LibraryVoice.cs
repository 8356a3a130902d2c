using System.Collections.Generic;

namespace ExcelPlus
{
    /// <summary>
    /// 语音库：一个命名的词表。Text 既是显示名称也是语法名称；Id 为 1..127（Col.VoiceId 是 sbyte，
    /// 0 表示文档词典，负数表示无）。
    /// </summary>
    class LibraryVoice
    {
        private int id;
        private string text = "";
        private List<Voice> voices = new List<Voice>();

        public LibraryVoice()
        {
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// 词条
        /// </summary>
        public List<Voice> Voices
        {
            get { return voices; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// 语音库集
    /// </summary>
    class LibraryVoices : List<LibraryVoice>
    {
        /// <summary>
        /// The library with this id, or null.
        /// </summary>
        public LibraryVoice GetElementById(int id)
        {
            foreach (LibraryVoice lv in this)
            {
                if (lv.Id == id)
                    return lv;
            }
            return null;
        }

        /// <summary>
        /// The library with this name, or null.
        /// </summary>
        public LibraryVoice GetElementByName(string name)
        {
            foreach (LibraryVoice lv in this)
            {
                if (lv.Text == name)
                    return lv;
            }
            return null;
        }

        /// <summary>
        /// The id of the library with this name, or 0 (the document dictionary) when there is none.
        /// </summary>
        public int GetIdByName(string name)
        {
            LibraryVoice lv = GetElementByName(name);
            return lv == null ? 0 : lv.Id;
        }
    }
}
