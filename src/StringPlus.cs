using System.Text;

/// <summary>
/// Wraps a StringBuilder so string concatenation with + appends in place.
/// </summary>
public class StringPlus
{
	protected StringBuilder Builder;

	public StringPlus(){
		Builder = new StringBuilder();
	}

	public override string ToString()
	{
		return Builder.ToString();
	}

	public static implicit operator StringPlus(string value)
	{
		// Each conversion from a string creates a new builder.
		var item = new StringPlus();
		item.Builder.Append(value);
		return item;
	}

	public static StringPlus operator+(StringPlus self, string value)
	{
		// Appends to the left operand and returns it, so a = b + "x" also changes b.
		self.Builder.Append(value);
		return self;
	}

	public static StringPlus operator+(StringPlus self, object value)
	{
		self.Builder.Append(value);
		return self;
	}

	public static implicit operator string(StringPlus value)
	{
		return value.ToString();
	}
}
