/*
 * Each test wraps its calls in a GameRun, switches the shared LocalizationManager.i with init and
 * reads text with GetText. Unknown languages fall back to English text, and an unknown id yields
 * an empty string. The second test relies on that empty string to flag any LString id without
 * text.
 */
using System.Reflection;
using Xunit;

// Job: strings in seven languages, through LocalizationManager as the game calls it.
public class StringsTests
{
    [Fact]
    public void InitPicksTheNamedLanguageAndFallsBackToEnglish()
    {
        using var run = new GameRun();
        LocalizationManager.i.init("German");
        Assert.Equal("Spielen", LocalizationManager.i.GetText(LString.PLAY));
        LocalizationManager.i.init("Russian");
        Assert.Equal("Играть", LocalizationManager.i.GetText(LString.PLAY));
        // Slovak gets English here, just like an unsupported name.
        LocalizationManager.i.init("Slovak");
        Assert.Equal("Play", LocalizationManager.i.GetText(LString.PLAY));
        LocalizationManager.i.init("Klingon");
        Assert.Equal("Play", LocalizationManager.i.GetText(LString.PLAY));
        Assert.Equal("", LocalizationManager.i.GetText("NoSuchId"));
    }

    [Fact]
    public void EveryStringIdHasTextInEveryLanguage()
    {
        using var run = new GameRun();
        foreach (string language in new[] { "English", "German", "French", "Spanish", "Portuguese", "Italian", "Russian" })
        {
            LocalizationManager.i.init(language);
            // Every public static field of LString is read as an id string.
            foreach (FieldInfo id in typeof(LString).GetFields(BindingFlags.Public | BindingFlags.Static))
                Assert.False(LocalizationManager.i.GetText((string)id.GetValue(null)) == "", language + " lacks " + id.GetValue(null));
        }
    }
}
