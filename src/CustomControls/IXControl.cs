/*
 * Declares what a layout control implementing it offers: selecting and deselecting, selecting its
 * entry in the view items list, building a context menu, and shared properties such as rotation.
 */
using PP54LayoutEditor.DataType;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace PP54LayoutEditor.CustomControls
{
    public interface IXControl
    {
        void Deselect();
        void Select();
        bool IsSelected();
        void SelectThisDeselectOthers();
        void SelectElementInViewItemsList();
        void ContextMenuCreate();        
        ControlProperties CtrlProperties{ get; set; }
        int Hidden { get; set; }
        int Rotation { get; set; }
        int UIRotation { get; set; }
        bool AutoHeight { get; set; }
    }
}
