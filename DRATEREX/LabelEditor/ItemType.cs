namespace DRATEREX.LabelEditor
{
    /// <summary>
    /// ItemDetails.GetItemType's answer; it picks the dialog that edits the item.
    /// </summary>
    public enum ItemType
    {
        Image,
        Shape,
        Text,
        Barcode,
        Unknown
    }
}
