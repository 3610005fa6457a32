/*
 * Wraps C# bitwise operators on 64-bit long values as stateless instance methods.
 */
namespace MyCSUtils1 {
public class BinaryUtils {
public long AND(long var1, long var2) {
        return var1 & var2;
    }
    public long CLEAR_FLAG(long var1, long flag) {
        // Clears the bits set in flag and keeps the rest, e.g. 0b1111 with flag 0b0101 gives
        // 0b1010.
        return var1 & ~ flag;
    }
    public long OR(long var1, long var2) {
        return var1 | var2;
    }
    public long XOR(long var1, long var2) {
        return var1 ^ var2;
    }
    public long ONES_COMPLEMENT(long var) {
        // On a signed long, ~var equals -var - 1, so 0 becomes -1.
        return ~ var; 
    }
}
}
