/*
 * Takes a text snapshot of a canvas and later checks whether the canvas still matches it. The
 * snapshot is the field layout XML followed by the parameters XML. The constructor and IsEqual
 * build that string the same way, so the two results can be compared directly. Both writers read
 * LayoutProperties at call time.
 */
using System;
using System.Xml;
using System.Text;
using System.Windows.Ink;
using PP54LayoutEditor.CustomControls;
using PP54LayoutEditor.Parser;

namespace PP54LayoutEditor
{
    public class CanvasInfo
    {        
        /// <summary>
        /// Snapshot taken once at construction and never refreshed.
        /// </summary>
        string xml;

        public CanvasInfo(MyCanvas canvas)
        {
            xml = WriteXml(canvas);
            xml += WriteParamXml(canvas);
        }
        private string WriteXml(MyCanvas canvas)
        {
            XmlWriter w = null;
            var sb = new StringBuilder();
            try
            {
                w = XmlWriter.Create(sb);
                w.WriteStartElement("Layout");
                // One element per field, holding the record that Save writes for it.
                foreach (var item in canvas.MainGrid.Children)
                {
                    // Other children are skipped, so they never affect equality.
                    if (item is MyRectangle)
                    {
                        // Each field's text depends on the current measure unit, so changing the
                        // unit changes every field string.
                        w.WriteElementString("Field", new PP54Rectangle((MyRectangle)item, LayoutProperties.LayoutMeasureUnit).ToString());
                    }
                }
                w.WriteEndElement();
                w.Flush();                   
                w.Close();
            }
            catch (Exception)
            {
            }
            finally
            {
                // If writing fails partway, the output written before the failure is still
                // returned.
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
                sw = XmlWriter.Create(sb);
                sw.WriteStartElement("Parameters");
                // Attributes go in a fixed order, so equal parameters always give identical text.
                sw.WriteAttributeString("Number", LayoutProperties.LayoutNumber.ToString());
                sw.WriteAttributeString("Version", LayoutProperties.LayoutVersion.ToString());
                sw.WriteAttributeString("MeasureUnit", LayoutProperties.LayoutMeasureUnit.ToString());
                sw.WriteEndElement();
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

        public bool IsEqual(MyCanvas canvas)
        {
            bool isequal = false;
            string currentXml = WriteXml(canvas);
            currentXml += WriteParamXml(canvas);
            if (xml != null && currentXml != null)
            {
                // Ordinal string comparison, so reordering children in MainGrid also counts as a
                // change.
                isequal = currentXml == xml;
            }
            return isequal;
        }
    }
}
