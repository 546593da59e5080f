using Xunit;
namespace Foundation.Tests { public class Smoke { [Fact] public void Runs() { Assert.True(true); } } }
