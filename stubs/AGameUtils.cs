// Stand-in for the analytics service: it prints that the session opens or closes.
using System;

public static class AGameUtils {
	public static void initAnalytics() { Console.WriteLine("analytics: session opens"); }
	public static void closeAnalytics() { Console.WriteLine("analytics: session closes"); }
}
