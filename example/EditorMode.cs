// The start's editor mode: `dotnet run --project example -- editor LEVEL` (editor tools issue).
public static partial class EditorMode
{
	public static int Run(string[] args)
	{
		System.Console.WriteLine("editor mode: not built yet");
		return 1;
	}
}
