/*
 * Read-only pair of display text and integer id, both set once in the constructor.
 */
using System.Windows.Forms;

namespace ZenraVex.ViewClasses
{
    class ComboBoxIntItem
    {
        private string m_Text;
        private int m_ID;

        public ComboBoxIntItem(string text, int id)
        {
            m_Text = text;
            m_ID = id;
        }

        public string Text
        {
            get { return m_Text; }
        }

        public int ID
        {
            get { return m_ID; }
        }
    }
}
