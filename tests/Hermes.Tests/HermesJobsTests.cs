using System;
using System.Threading.Tasks;
using Galsarel.Hermes;
using Xunit;

namespace Hermes.Tests
{
    public class HermesJobsTests
    {
        [Fact]
        public void Starts()
        {
            Assert.True(HermesManager.Instance.Login().Wait(10000));
        }
    }
}
