namespace Brirobex.WebBlazor.Components.Constants;

/// <summary>
///     Static class representing all the colours used on Website
/// </summary>
public static class OpColors
{
    #region CoreColours

    /// <summary>
    /// The eight-digit values put alpha last, as in #RRGGBBAA; 0x99 is 153 of 255, which is 60%,
    /// and 0x1a is 26 of 255, which is about 10%.
    /// </summary>
    public const string HexWhite = "#FFFFFF"; //FFFFFF
    public const string HexWhiteAlpha60 = "#FFFFFF99"; //FFFFFF(60% Opacity)
    public const string HexBlackAlpha60 = "#00000099"; //000000(60% Opacity)
    public const string HexBlackAlpha10 = "#0000001a"; //000000(10% Opacity)

    #endregion CoreColours

    #region GRADIENT CORE

    /// <summary>
    /// Within each palette a higher suffix is darker, and 25 is the lightest step.
    /// </summary>
    public const string HexHarvestMidnight25 = "#F5F6F8"; //F5F6F8
    public const string HexHarvestMidnight50 = "#E6E8ED"; //E6E8ED
    public const string HexHarvestMidnight100 = "#CCD0DB"; //CCD0DB
    public const string HexHarvestMidnight200 = "#99A1B6"; //99A1B6
    public const string HexHarvestMidnight300 = "#677292"; //677292
    public const string HexHarvestMidnight400 = "#34436D"; //34436D
    public const string HexHarvestMidnight500 = "#011449"; //011449
    public const string HexHarvestMidnight600 = "#01103A"; //01103A
    public const string HexHarvestMidnight700 = "#010C2C"; //010C2C
    public const string HexHarvestMidnight800 = "#00081D"; //00081D

    public const string HexEvergreen25 = "#F5F8F7"; //F5F8F7
    public const string HexEvergreen50 = "#E6EDEC"; //E6EDEC
    public const string HexEvergreen100 = "#CCDBD9"; //CCDBD9
    public const string HexEvergreen200 = "#99B8B4"; //99B8B4
    public const string HexEvergreen300 = "#66948E"; //66948E
    public const string HexEvergreen400 = "#337169"; //337169
    public const string HexEvergreen500 = "#004D43"; //004D43
    public const string HexEvergreen600 = "#003931"; //003931
    public const string HexEvergreen700 = "#001F1B"; //001F1B
    public const string HexEvergreen800 = "#000F0D"; //000F0D

    public const string HexLime25 = "#FCFEF5"; //FCFEF5
    public const string HexLime50 = "#F7FDE1"; //F7FDE1
    public const string HexLime100 = "#F2FDCE"; //F2FDCE
    public const string HexLime200 = "#E5FC9E"; //E5FC9E
    public const string HexLime300 = "#D8FB6D"; //D8FB6D
    public const string HexLime400 = "#CBFA3D"; //CBFA3D
    public const string HexLime500 = "#BFF90D"; //BFF90D
    public const string HexLime600 = "#99C70A"; //99C70A
    public const string HexLime700 = "#4C6305"; //4C6305
    public const string HexLime800 = "#263102"; //263102

    public const string HexRusticCoral25 = "#FFFAF9";
    public const string HexRusticCoral50 = "#FFF2F1";
    public const string HexRusticCoral100 = "#FFDFDB";
    public const string HexRusticCoral200 = "#FFC0B7";
    public const string HexRusticCoral300 = "#FFA094";
    public const string HexRusticCoral400 = "#FF8170";
    public const string HexRusticCoral500 = "#FF614C";
    public const string HexRusticCoral600 = "#CC4E3D";
    public const string HexRusticCoral700 = "#923529";
    public const string HexRusticCoral800 = "#33130F";

    public const string HexDairyCream25 = "#FDFDFB"; //FDFDFB
    public const string HexDairyCream50 = "#FCFCF9"; //FCFCF9
    public const string HexDairyCream100 = "#F9F8F3"; //F9F8F3
    public const string HexDairyCream200 = "#F7F6EF"; //F7F6EF
    public const string HexDairyCream300 = "#F3F1E7"; //F3F1E7
    public const string HexDairyCream400 = "#EFEDDF"; //EFEDDF
    public const string HexDairyCream500 = "#EBE8D7"; //EBE8D7
    public const string HexDairyCream600 = "#BCBAAC"; //BCBAAC
    public const string HexDairyCream700 = "#5E5D56"; //5E5D56
    public const string HexDairyCream800 = "#2F2E2B"; //2F2E2B

    public const string HexGray25 = "#FAFAFA"; //FAFAFA
    public const string HexGray50 = "#F5F5F5"; //F5F5F5
    public const string HexGray100 = "#EFEFEF"; //EFEFEF
    public const string HexGray200 = "#E2E2E2"; //E2E2E2
    public const string HexGray300 = "#B1B1B1"; //B1B1B1
    public const string HexGray400 = "#838383"; //838383
    public const string HexGray500 = "#646464"; //646464
    public const string HexGray600 = "#505050"; //505050
    public const string HexGray700 = "#323232"; //323232
    public const string HexGray800 = "#1E1E1E"; //1E1E1E
    public const string HexGray900 = "#000000"; //000000

    public const string HexEmerald25 = "#F6FBF8"; //F6FBF8
    public const string HexEmerald50 = "#EAF6EF"; //EAF6EF
    public const string HexEmerald100 = "#D5EDDF"; //D5EDDF
    public const string HexEmerald200 = "#ABDCBF"; //ABDCBF
    /// <summary>
    /// These palette steps use lower-case hex digits; any code that compares colour strings must
    /// ignore case.
    /// </summary>
    public const string HexEmerald300 = "#81cb9f"; //81cb9f
    public const string HexEmerald400 = "#56ba7e"; //56ba7e
    public const string HexEmerald500 = "#2DA95F"; //2DA95F (11.2k)
    public const string HexEmerald600 = "#24874c"; //24874c
    public const string HexEmerald700 = "#124326"; //124326 (11.2k)
    public const string HexEmerald800 = "#092113"; //092113

    public const string HexGreen50 = "#F1FCF1"; //F1FCF1 (11.2k)
    public const string HexGreen200 = "#90EC92"; //90EC92
    public const string HexGreen500 = "#38B33B"; //38B33B (11.2k)
    public const string HexGreen700 = "#1C591D"; //1C591D (11.2k)

    public const string HexRed50 = "#FEEFEF"; //FEEFEF (11.2k)
    public const string HexRed200 = "#EB8770"; //EB8770
    public const string HexRed500 = "#DE3712"; //DE3712 (11.2k)
    public const string HexRed700 = "#9B260C"; //9B260C (11.2k)

    public const string HexYellow50 = "#FFFAEB"; //FFFAEB
    public const string HexYellow100 = "#FEF0C7"; //FEF0C7
    public const string HexYellow200 = "#FEC84B"; //FEC84B
    public const string HexYellow400 = "#FBD022"; //FBD022
    public const string HexYellow500 = "#F79009"; //F79009
    public const string HexYellow700 = "#B54708"; //B54708

    public const string HexBlue50 = "#E3F0FC"; //E3F0FC (11.2k)
    public const string HexBlue200 = "#77B8F5"; //77B8F5
    public const string HexBlue500 = "#1D8AEF"; //1D8AEf (11.2k)
    public const string HexBlue700 = "#0B375F"; //0B375F (11.2k)

    public const string HexPurple50 = "#F2EFFE"; //F2EFFE (11.2k)
    public const string HexPurple200 = "#D6CCFD"; //D6CCFD
    public const string HexPurple500 = "#7A5AF8"; //7A5AF8 (11.2k)
    public const string HexPurple700 = "#372870"; //372870 (11.2k)

    public const string HexTeal400 = "#56F4F3"; //56F4F3 (11.2k)
    public const string HexTeal700 = "#1B9190"; //1B9190 (11.2k)

    #endregion GRADIENT CORE
}
