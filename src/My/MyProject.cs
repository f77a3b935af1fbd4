using System.Windows.Forms;

namespace ATTACK.OUT_Editor_Special_Awesome.My
{
    /// <summary>
    /// Visual Basic style default instances of the program's forms: each is made on its first use,
    /// and made anew on the next use after it was closed and disposed.
    /// </summary>
    internal static class MyProject
    {
        internal static class Forms
        {
            private static Form1 m_Form1;
            private static Form2 m_Form2;
            private static Form3 m_Form3;
            private static Form4 m_Form4;
            private static Form5 m_Form5;

            public static Form1 Form1 { get { return Create__Instance__(ref m_Form1); } }
            public static Form2 Form2 { get { return Create__Instance__(ref m_Form2); } }
            public static Form3 Form3 { get { return Create__Instance__(ref m_Form3); } }
            public static Form4 Form4 { get { return Create__Instance__(ref m_Form4); } }
            public static Form5 Form5 { get { return Create__Instance__(ref m_Form5); } }

            private static T Create__Instance__<T>(ref T instance) where T : Form, new()
            {
                if (instance == null || instance.IsDisposed) instance = new T();
                return instance;
            }
        }
    }
}
