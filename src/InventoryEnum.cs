/// <summary>
/// Lists four inventory modes, numbered 0 to 3. SelectItem is 0, so it is the default value.
/// </summary>
public enum InventoryEnum
{
	SelectItem,
	CombineItems,
	Buiding,
	ViewItem
}
