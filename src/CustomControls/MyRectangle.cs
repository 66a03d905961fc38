/*
 * A WPF shape drawn as a rounded rectangle sized by its own Width and Height.
 */
namespace PP54LayoutEditor.CustomControls
{
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Shapes;

    public class MyRectangle : Shape
    {
        /// <summary>
        /// Both corner radii are 3, and a new geometry is built on each read.
        /// </summary>
        protected override Geometry DefiningGeometry => new RectangleGeometry(new Rect(0.0, 0.0, this.Width, this.Height), 3.0, 3.0);

        public virtual void HideXYline() => throw new System.Exception();

        public virtual void RestoreXYLine() => throw new System.Exception();
    }
}
