using Xunit;

public class BuildTests
{
	[Fact]
	public void LibraryLoads()
	{
		Assert.NotNull(System.Reflection.Assembly.Load("Syncfusion.XlsIORenderer"));
	}
}
