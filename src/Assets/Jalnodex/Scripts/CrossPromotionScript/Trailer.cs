// The promotion XML's <trailer>: each field is null when the XML does not give it.
public class Trailer
{
	public string imageurl;
	public string bigimage;
	public string splashimage;
	public string splashtext;
}
