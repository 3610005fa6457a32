using MyCSUtils1;
using Xunit;

namespace Tests
{
    public class BinaryUtilsTests
    {
        [Fact]
        public void BitOperationsCombineTheirOperands()
        {
            var u = new BinaryUtils();
            Assert.Equal(0b1000, u.AND(0b1100, 0b1010));
            Assert.Equal(0b1110, u.OR(0b1100, 0b1010));
            Assert.Equal(0b0110, u.XOR(0b1100, 0b1010));
            Assert.Equal(9, u.CLEAR_FLAG(11, 2));
            Assert.Equal(-1, u.ONES_COMPLEMENT(0));
        }
    }
}
