// The program's start in place of the phone: starts the app through Phone (the platform's stand-in)
// on the app data folder given, and reads typed actions from standard input, one per line.
using PhoneHost;

string dataFolder = args.Length > 0
    ? args[0]
    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Play_Renvitec");
Directory.CreateDirectory(dataFolder);
Phone phone = Phone.Start(dataFolder, Console.Out);
string line;
while ((line = Console.ReadLine()) != null)
{
    phone.Do(line);
}
