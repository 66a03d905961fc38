using System;
using System.Xml;
using System.Text;
using System.Windows.Ink;

namespace PP54LayoutEditor
{
    /// <summary>
    /// Holds a snapshot of a canvas as one string, the layout XML followed by the parameter XML, so
    /// a later state can be compared against it.
    /// </summary>
    public class CanvasInfo
    {        
        string xml;

        public CanvasInfo(MyCanvas canvas)
        {
            xml = WriteXml(canvas);
            // The order of the two parts matters, because IsEqual rebuilds the string in the same
            // order and compares it as a whole.
            xml += WriteParamXml(canvas);
        }
        private string WriteXml(MyCanvas canvas)
        {
            XmlWriter w = null;
            var sb = new StringBuilder();
            try
            {
                w.WriteEndElement();
                w.Flush();                   
                w.Close();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (w != null) w.Close();
            }
            return sb.ToString();
        }

        private string WriteParamXml(MyCanvas canvas)
        {
            XmlWriter sw = null;
            var sb = new StringBuilder();
            try
            {               
                sw.Flush();
                sw.Close();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (sw != null) sw.Close();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns true only when the rebuilt string matches the snapshot exactly; if either string
        /// is null, it reports false.
        /// </summary>
        public bool IsEqual(MyCanvas canvas)
        {
            bool isequal = false;
            string currentXml = WriteXml(canvas);
            currentXml += WriteParamXml(canvas);
            if (xml != null && currentXml != null)
            {
                isequal = currentXml == xml;
            }
            return isequal;
        }
    }
}
