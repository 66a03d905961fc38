namespace PP54LayoutEditor {
    /// <summary>
    /// Represents the type of settings by which the control's settings panel should lay out
    /// its controls.
    /// </summary>
    public enum ControlPropertiesType {
        /// <summary>
        /// Image settings.
        /// </summary>
        Image,
        /// <summary>
        /// Text settings.
        /// </summary>
        Text,
        /// <summary>
        /// Barcode settings.
        /// </summary>
        Barcode,
        /// <summary>
        /// No settings.
        /// </summary>
        Empty,
        /// <summary>
        /// Grid settings.
        /// </summary>
        Grid
    }

    /// <summary>
    /// The type of an item that is dragged and dropped.
    /// </summary>
    public enum ItemDragDropType {
        /// <summary>
        /// Invalid item type.
        /// </summary>
        ITEM_TYPE_INVALID = -1,
        /// <summary>
        /// Represents an Image field.
        /// </summary>
        ITEM_TYPE_IMAGE = 0,
        /// <summary>
        /// Represents a Text field.
        /// </summary>
        ITEM_TYPE_TEXT = 1,
        /// <summary>
        /// Represents a Barcode field.
        /// </summary>
        ITEM_TYPE_BARCODE = 2
    }
}
