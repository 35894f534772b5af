/// <summary>
/// Serializable song record whose properties wrap the public fields of matching names; Clone copies
/// every field, and since each field is a string or an int, the copy is independent of the
/// original.
/// </summary>
[System.Serializable]
public class SongDataModel
{
	public string namesong;
	public string singer;
	public string idStore;
	public string duration;
	public int priceruby;
	public string category;
	public int version;
	public string linknote;

	public string Namesong
	{
		get { return namesong; }
		set { namesong = value; }
	}

	public string Singer
	{
		get { return singer; }
		set { singer = value; }
	}

	public string IdStore
	{
		get { return idStore; }
		set { idStore = value; }
	}

	public string Duration
	{
		get { return duration; }
		set { duration = value; }
	}

	public int Priceruby
	{
		get { return priceruby; }
		set { priceruby = value; }
	}

	public string Category
	{
		get { return category; }
		set { category = value; }
	}

	public int Version
	{
		get { return version; }
		set { version = value; }
	}

	public string Linknote
	{
		get { return linknote; }
		set { linknote = value; }
	}

	public SongDataModel Clone()
	{
		return (SongDataModel)MemberwiseClone();
	}
}
