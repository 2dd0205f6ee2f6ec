/*
 * Builds the app by registering fonts under short aliases, a GamesRep singleton on a database file
 * in app data, and MainPage as a singleton.
 */
using Play_Renvitec.Data;

namespace Play_Renvitec;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
                fonts.AddFont("FugazOne-Regular.ttf", "FugazOne");
                fonts.AddFont("Roboto-Medium.ttf", "Roboto");
            });

        string dbPath = Path.Combine(FileSystem.AppDataDirectory, "game.db");

        // ActivatorUtilities fills GamesRep's other constructor parameters from the container and
        // passes dbPath as the extra argument.
        builder.Services.AddSingleton<GamesRep>(s =>
            ActivatorUtilities.CreateInstance<GamesRep>(s, dbPath));
        builder.Services.AddSingleton<MainPage>();

        return builder.Build();
    }
}
