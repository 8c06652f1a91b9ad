// Stand-in for the gift-code server: a small table of codes and the coins that each grants, each
// code good once.
using System.Collections.Generic;

public static class GiftCodeServer
{
    static readonly Dictionary<string, int> codes = new Dictionary<string, int> { { "RACE2026", 2000 }, { "NEWDRIVER", 500 }, { "PITSTOP", 1000 } };

    // The coins that the code grants, or 0 for a code that is unknown or already used.
    public static int redeem(string code) => codes.Remove(code, out int coins) ? coins : 0;
}
