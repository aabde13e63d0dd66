using Xunit;

namespace Program.Tests
{
    public class PlaceholderTests
    {
        [Fact]
        public void Builds() { Assert.True(true); }
    }
}
