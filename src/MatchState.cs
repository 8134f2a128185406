/// <summary>
/// HasSymbolAndMatch equals HasSymbol | HasMatch, so values combine as bit flags.
/// </summary>
internal enum MatchState {
    HasSymbol = 1,
    HasMatch = 2,
    HasSymbolAndMatch = 3
} ;
