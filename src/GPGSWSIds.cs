/// <summary>
/// Holds achievement identifier strings for completing chapters one to five and for reaching the
/// normal and the alternate ending. Each is a compile-time constant, so its value is inlined
/// wherever it is used.
/// </summary>
public static class GPGSWSIds
{
public const string achievement_complete_chapter_3 = "ACHIEVEMENT_ID_CHAPTER_3";

public const string achievement_complete_chapter_4 = "ACHIEVEMENT_ID_CHAPTER_4";
public const string achievement_complete_chapter_5 = "ACHIEVEMENT_ID_CHAPTER_5";
public const string achievement_complete_the_game_with_normal_ending = "ACHIEVEMENT_ID_NORMAL_ENDING";
public const string achievement_complete_the_game_with_alternate_ending = "ACHIEVEMENT_ID_ALTERNATE_ENDING"; public const string achievement_complete_chapter_1 = "ACHIEVEMENT_ID_CHAPTER_1";
public const string achievement_complete_chapter_2 = "ACHIEVEMENT_ID_CHAPTER_2";
}
