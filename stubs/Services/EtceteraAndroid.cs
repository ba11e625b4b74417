// Plain stand-in for the web view plug-in: prints the address; nothing is fetched.
public class EtceteraAndroid
{
	public static void showWebView(string url)
	{
		System.Console.WriteLine("[web view] " + url);
	}
}
