// Замена библиотеки производителя HSEditControl: 24 признака шлейфов (ШС) номера телефона
// в ячейке таблицы (HS) и элемент их показа при редактировании (HsEdit).
using System;
using System.Collections.Generic;
using EditControls;

namespace HSEditControl
{
    public class HS
    {
        // признаки ШС 1..24 ("true"/"false"), как их дали
        internal readonly string[] m_strNumber = new string[24];

        public HS(string strNumber, string strNumber1, string strNumber2, string strNumber3,
                  string strNumber4, string strNumber5, string strNumber6, string strNumber7,
                  string strNumber8, string strNumber9, string strNumber10, string strNumber11,
                  string strNumber12, string strNumber13, string strNumber14, string strNumber15,
                  string strNumber16, string strNumber17, string strNumber18, string strNumber19,
                  string strNumber20, string strNumber21, string strNumber22, string strNumber23)
        {
            string[] strArray = { strNumber, strNumber1, strNumber2, strNumber3, strNumber4, strNumber5,
                                  strNumber6, strNumber7, strNumber8, strNumber9, strNumber10, strNumber11,
                                  strNumber12, strNumber13, strNumber14, strNumber15, strNumber16, strNumber17,
                                  strNumber18, strNumber19, strNumber20, strNumber21, strNumber22, strNumber23 };
            strArray.CopyTo(m_strNumber, 0);
        }

        public string Number { get { return m_strNumber[0]; } set { m_strNumber[0] = value; } }
        public string Number1 { get { return m_strNumber[1]; } set { m_strNumber[1] = value; } }
        public string Number2 { get { return m_strNumber[2]; } set { m_strNumber[2] = value; } }
        public string Number3 { get { return m_strNumber[3]; } set { m_strNumber[3] = value; } }
        public string Number4 { get { return m_strNumber[4]; } set { m_strNumber[4] = value; } }
        public string Number5 { get { return m_strNumber[5]; } set { m_strNumber[5] = value; } }
        public string Number6 { get { return m_strNumber[6]; } set { m_strNumber[6] = value; } }
        public string Number7 { get { return m_strNumber[7]; } set { m_strNumber[7] = value; } }
        public string Number8 { get { return m_strNumber[8]; } set { m_strNumber[8] = value; } }
        public string Number9 { get { return m_strNumber[9]; } set { m_strNumber[9] = value; } }
        public string Number10 { get { return m_strNumber[10]; } set { m_strNumber[10] = value; } }
        public string Number11 { get { return m_strNumber[11]; } set { m_strNumber[11] = value; } }
        public string Number12 { get { return m_strNumber[12]; } set { m_strNumber[12] = value; } }
        public string Number13 { get { return m_strNumber[13]; } set { m_strNumber[13] = value; } }
        public string Number14 { get { return m_strNumber[14]; } set { m_strNumber[14] = value; } }
        public string Number15 { get { return m_strNumber[15]; } set { m_strNumber[15] = value; } }
        public string Number16 { get { return m_strNumber[16]; } set { m_strNumber[16] = value; } }
        public string Number17 { get { return m_strNumber[17]; } set { m_strNumber[17] = value; } }
        public string Number18 { get { return m_strNumber[18]; } set { m_strNumber[18] = value; } }
        public string Number19 { get { return m_strNumber[19]; } set { m_strNumber[19] = value; } }
        public string Number20 { get { return m_strNumber[20]; } set { m_strNumber[20] = value; } }
        public string Number21 { get { return m_strNumber[21]; } set { m_strNumber[21] = value; } }
        public string Number22 { get { return m_strNumber[22]; } set { m_strNumber[22] = value; } }
        public string Number23 { get { return m_strNumber[23]; } set { m_strNumber[23] = value; } }

        // В ячейке: номера отмеченных ШС, например "1, 5, 24"
        public override string ToString()
        {
            List<string> listSh = new List<string>();
            for (int i = 0; i < m_strNumber.Length; i++) {
                if (!string.IsNullOrEmpty(m_strNumber[i]) && (m_strNumber[i].ToLower() != "false")) {
                    listSh.Add((i + 1).ToString());
                }
            }
            return string.Join(", ", listSh.ToArray());
        }
    }

    public class HsEdit : EditingTextBox
    {
        public void SetupControls(HS h)
        {
            SetupText(h.ToString());
        }

        // "1, 5, 24" - отмечены ШС 1, 5 и 24
        public override object NewValue(string str)
        {
            HS h = new HS("false", "false", "false", "false", "false", "false", "false", "false", "false", "false", "false", "false",
                          "false", "false", "false", "false", "false", "false", "false", "false", "false", "false", "false", "false");
            foreach (string strSh in str.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
                int n;
                if (int.TryParse(strSh, out n) && (n >= 1) && (n <= 24)) {
                    h.m_strNumber[n - 1] = "true";
                }
            }
            return h;
        }
    }
}
