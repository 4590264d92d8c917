// Test fixture: an installer that logs its steps and state, and a COM class.
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Runtime.InteropServices;

[RunInstaller(true)]
public class Steps : Installer
{
	void Log(string step, IDictionary state)
	{
		// Appends the step and the "seen" entry to a file beside the assembly, so tests can read
		// back the call order and the shared state.
		File.AppendAllText(GetType().Assembly.Location + ".log", step + " " + state["seen"] + "\n");
	}

	public override void Install(IDictionary state)
	{
		Log("Install", state); state["seen"] = "x";
		// Setting FAIL makes Install throw after "seen" is stored, so a following Rollback logs x.
		if(System.Environment.GetEnvironmentVariable("FAIL") != null) throw new InstallException();
	}
	public override void Rollback(IDictionary state) { Log("Rollback", state); }
	public override void Commit(IDictionary state) { Log("Commit", state); }
	public override void Uninstall(IDictionary state) { Log("Uninstall", state); }
}

/// <summary>
/// The fixed Guid gives this class a stable CLSID key.
/// </summary>
[Guid("6F1D2A3B-4C5D-4E6F-8091-A2B3C4D5E6F7")]
public class Com {}
