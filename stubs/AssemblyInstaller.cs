// Stand-in for Mono's unimplemented AssemblyInstaller: runs an assembly's installer classes.
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace System.Configuration.Install
{
	public class AssemblyInstaller : Installer
	{
		ArrayList installers = new ArrayList();
		int attempted;

		/// <summary>
		/// commandLine is ignored here, unlike .NET, which passes it to the install context.
		/// </summary>
		public AssemblyInstaller(string fileName, string[] commandLine)
		{
			foreach(Type type in Assembly.LoadFrom(fileName).GetExportedTypes())
				if(IsInstaller(type))
					installers.Add(Activator.CreateInstance(type));
		}

		/// <summary>
		/// This property has no effect in this stub; in .NET it chooses whether a new
		/// InstallContext is used.
		/// </summary>
		public bool UseNewContext { get; set; }

		public static void CheckIfInstallable(string fileName)
		{
			if(!Array.Exists(Assembly.LoadFrom(fileName).GetExportedTypes(), IsInstaller))
				throw new InvalidOperationException();
		}

		static bool IsInstaller(Type type)
		{
			return typeof(Installer).IsAssignableFrom(type) && !type.IsAbstract
				&& RunInstallerAttribute.Yes.Equals(Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute)));
		}

		public override void Install(IDictionary savedState)
		{
			foreach(Installer installer in installers)
			{
				attempted++;
				installer.Install(savedState);
			}
		}

		public override void Rollback(IDictionary savedState)
		{
			while(attempted > 0)
				((Installer)installers[--attempted]).Rollback(savedState);
		}

		public override void Commit(IDictionary savedState)
		{
			foreach(Installer installer in installers)
				installer.Commit(savedState);
		}

		public override void Uninstall(IDictionary savedState)
		{
			foreach(Installer installer in installers)
				installer.Uninstall(savedState);
		}
	}
}
