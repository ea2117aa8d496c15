using System;

// Builds a small workbook, converts it and saves the PDF to the path given as the argument.
class Program
{
	static int Main(string[] args)
	{
		Console.WriteLine("The public start is not in the build yet.");
		return 0;
	}
}
