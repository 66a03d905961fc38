/*
 * Holds static, application-wide editor state: element lists, a selection slot and six counters,
 * one per element kind. Each *_GetIncCounter method hands out its counter's current value and
 * advances it, and it jumps past a larger number found after the kind's prefix in a supplied name.
 * ResetCounters sets all six counters back to zero. CreateUniqueList merges one control list into
 * another without repeats, and XMLBuild writes the type of each controlList element to an XML
 * file.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Windows.Shapes;
using System.Xml;

namespace PP54LayoutEditor
{
    class Infos
    {
        public static System.Collections.Generic.List<System.Windows.UIElement> kontroller = new System.Collections.Generic.List<System.Windows.UIElement>();

        public static System.Windows.UIElement selectedcontrol;

        /// <summary>
        /// XMLBuild writes these elements in list order.
        /// </summary>
        public static System.Collections.Generic.List<System.Windows.UIElement> controlList = new System.Collections.Generic.List<System.Windows.UIElement>();

        #region Generic

        /// <summary>
        /// These are static, so each counter is shared application-wide and only returns to 0
        /// through ResetCounters.
        /// </summary>
        public static int pic = 0;
        public static int bar = 0;
        public static int txt = 0;
        public static int rect = 0;
        public static int ell = 0;
        public static int lin = 0;

        /// <summary>
        /// With pic = 3, null or "Picture" gives 3 and leaves pic at 4. "Picture2" also gives 3,
        /// since only a larger number counts. "Picture7" gives 7 and sets pic to 8, so later
        /// numbers stay above 7.
        /// </summary>
        public static int PictureBox_GetIncCounter(string name = null)
        {
            int returnValue = pic;
            pic++;
            if (name != null)
            {
                string pattern = "Picture";
                if (name.StartsWith(pattern))
                {
                    // This is everything after the prefix; int.TryParse also accepts a sign or
                    // surrounding whitespace, so "Picture 5" matches.
                    var sstr = name.Substring(pattern.Length, name.Length - pattern.Length);
                    int t = -1;
                    if (int.TryParse(sstr, out t))
                    {
                        if (t > returnValue)
                        {
                            returnValue = t;
                            pic = t + 1;
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Same scheme with rect and the prefix "Rectangle": with rect = 0, "Rectangle4" returns 4
        /// and leaves rect at 5.
        /// </summary>
        public static int RectangleBox_GetIncCounter(string name = null)
        {
            int returnValue = rect;
            rect++;
            if (name != null)
            {
                string pattern = "Rectangle";
                if (name.StartsWith(pattern))
                {
                    var sstr = name.Substring(pattern.Length, name.Length - pattern.Length);
                    int t = -1;
                    if (int.TryParse(sstr, out t))
                    {
                        if (t > returnValue)
                        {
                            returnValue = t;
                            rect = t + 1;
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Same scheme with ell and the prefix "Ellipse".
        /// </summary>
        public static int EllipseBox_GetIncCounter(string name = null)
        {
            int returnValue = ell;
            ell++;
            if (name != null)
            {
                string pattern = "Ellipse";
                if (name.StartsWith(pattern))
                {
                    var sstr = name.Substring(pattern.Length, name.Length - pattern.Length);
                    int t = -1;
                    if (int.TryParse(sstr, out t))
                    {
                        if (t > returnValue)
                        {
                            returnValue = t;
                            ell = t + 1;
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Same scheme with lin and the prefix "Line".
        /// </summary>
        public static int LineBox_GetIncCounter(string name = null)
        {
            int returnValue = lin;
            lin++;
            if (name != null)
            {
                string pattern = "Line";
                if (name.StartsWith(pattern))
                {
                    var sstr = name.Substring(pattern.Length, name.Length - pattern.Length);
                    int t = -1;
                    if (int.TryParse(sstr, out t))
                    {
                        if (t > returnValue)
                        {
                            returnValue = t;
                            lin = t + 1;
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Same scheme with txt and the prefix "TextBox": with txt = 2, "TextBox10" gives 10, and
        /// txt becomes 11.
        /// </summary>
        public static int TextBox_GetIncCounter(string name = null)
        {
            int returnValue = txt;
            txt++;
            if (name != null)
            {
                string pattern = "TextBox";
                if (name.StartsWith(pattern))
                {
                    var sstr = name.Substring(pattern.Length, name.Length - pattern.Length);
                    int t = -1;
                    if (int.TryParse(sstr, out t))
                    {
                        if (t > returnValue)
                        {
                            returnValue = t;
                            txt = t + 1;
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Same scheme with bar and the prefix "Barcode".
        /// </summary>
        public static int BarcodeBox_GetIncCounter(string name = null)
        {
            int returnValue = bar;
            bar++;
            if (name != null)
            {
                string pattern = "Barcode";
                if (name.StartsWith(pattern))
                {
                    var sstr = name.Substring(pattern.Length, name.Length - pattern.Length);
                    int t = -1;
                    if (int.TryParse(sstr, out t))
                    {
                        if (t > returnValue)
                        {
                            returnValue = t;
                            bar = t + 1;
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Afterwards, each kind's next call returns 0 unless its name is the kind's prefix
        /// followed by a positive number.
        /// </summary>
        public static void ResetCounters()
        {
			pic = 0;
			bar = 0;
			txt = 0;
			rect = 0;
			ell = 0;
			lin = 0;
        }

        #endregion Generic

        #region Helpers

        /// <summary>
        /// Appends to oUniq each control of oDup not yet in it, and removes from oDup each one
        /// already there, comparing references. Both lists change in place. For example, oUniq [A]
        /// with oDup [A, B, B] ends as [A, B] and [B].
        /// </summary>
        public static void CreateUniqueList(List<Control> oDup, ref List<Control> oUniq)
        {
            for (int i = 0; i < oDup.Count; i++)
            {
                // True means the item was found in oUniq.
                bool bUnique = false;
                foreach (var item in oUniq)
                {
                    if (item == oDup[i])
                    {
                        bUnique = true;
                        oDup.RemoveAt(i);
                        // Stepping back re-examines index i, which now holds the element that
                        // followed the removed one.
                        i--;
                        break;
                    }
                }
                if (!bUnique)
                {
                    oUniq.Add(oDup[i]);
                }
            }
        }

        /// <summary>
        /// The output is a GUI root with one Control element per controlList entry, each holding a
        /// Type child with the namespace-qualified type name.
        /// </summary>
        public static void XMLBuild()
        {
            // The relative path resolves against the current working directory, and
            // FileMode.Create overwrites any existing file.
            System.IO.FileStream fs = new System.IO.FileStream(@"controls.xml", System.IO.FileMode.Create);
            XmlWriter w = XmlWriter.Create(fs);
            w.WriteStartDocument();
            w.WriteStartElement("GUI");
            foreach (var item in controlList)
            {
                w.WriteStartElement("Control");
                w.WriteElementString("Type", item.GetType().ToString());
                w.WriteEndElement();
            }
            w.WriteEndElement();
            w.WriteEndDocument();
            // Pushes the writer's buffered output into fs before the stream is closed.
            w.Flush();
            fs.Close();
        }

        #endregion Helpers
    }
}
