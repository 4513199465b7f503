// room difficulty levels (DifficultyCurve steps); ZiplineTourRoom names the easy level EasyDifficulty
public enum eDifficulty
{
    EASY = 0,
    MEDIUM,
    HARD,

    EasyDifficulty = EASY,
}
