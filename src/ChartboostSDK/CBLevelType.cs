/*
 * Level kinds are numbered from 1, and OTHER_NONSEQUENTIAL implicitly takes 5.
 */
namespace ChartboostSDK {
public enum CBLevelType {
    HIGHEST_LEVEL_REACHED = 1,
    CURRENT_AREA = 2,
    CHARACTER_LEVEL = 3,
    OTHER_SEQUENTIAL = 4,
    OTHER_NONSEQUENTIAL
}
}
