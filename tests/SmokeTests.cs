using Xunit;
namespace xAPViewer.Tests
{
	public class SmokeTests
	{
		[Fact]
		public void Runs() { Assert.True(true); }
	}
}
