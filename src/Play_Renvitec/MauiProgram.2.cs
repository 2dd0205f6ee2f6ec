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

        // Per-app data folder; game.db is created or opened there.
        string dbPath = FileSystem.AppDataDirectory;
        dbPath = Path.Combine(dbPath, "game.db");

        // A single GamesRep for the app's lifetime, built with dbPath as its extra constructor
        // argument.
        builder.Services.AddSingleton<GamesRep>(s =>
            ActivatorUtilities.CreateInstance<GamesRep>(s, dbPath));
        builder.Services.AddSingleton<MainPage>();

		return builder.Build();
	}
}
