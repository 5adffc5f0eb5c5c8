// Stand-in for the program's hidden-strings decoder: no decoder is written, the text is returned unchanged.
public static class Module1
{
	public static string SERT(string text, int key) => text;
}
