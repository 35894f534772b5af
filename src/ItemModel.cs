/// <summary>
/// Holds one item's ids, name, description and two integer prices as public fields, with properties
/// that read and write those same fields, so a change made through either is seen by both.
/// </summary>
public class ItemModel
{
    public int itemId;
    public string itemName;
    public string itemIdStore;
    public string itemDescription;
    /// <summary>
    /// The prices are plain ints with no range check, so zero or negative values are stored as
    /// given.
    /// </summary>
    public int coinprice;
    public int rubyprice;

    public int ItemId { get { return itemId; } set { this.itemId = value; } }
    public string ItemName { get { return itemName; } set { this.itemName = value; } }
    public string ItemIdStore { get { return itemIdStore; } set { this.itemIdStore = value; } }
    public string ItemDescription { get { return itemDescription; } set { this.itemDescription = value; } }
    public int Coinprice { get { return coinprice; } set { this.coinprice = value; } }
    public int Rubyprice { get { return rubyprice; } set { this.rubyprice = value; } }
}
