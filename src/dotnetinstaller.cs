using System;
using System.Reflection;
using System.Configuration.Install;
using System.Collections;
using System.Runtime.InteropServices;

namespace DotNetInstaller
{

	class DotNetInstaller
	{

		public static bool RegisterAssemblyForCOM(string strFileName, bool bInstall)
		{
			try
			{
				bool bRet;
				// Load file as assembly
				Assembly assembly = Assembly.LoadFrom(strFileName);
				if(assembly != null)
				{
					// create instance of RegistrationServices
					RegistrationServices regSrvs = new RegistrationServices();
					// setup the Code Base flag...can't hurt.
					// SetCodeBase records the file path so COM can locate an assembly outside
					// the GAC.
					AssemblyRegistrationFlags flags = AssemblyRegistrationFlags.SetCodeBase;

					// either register or unregister, depending on the bInstall flag
					if(bInstall) 
						bRet = regSrvs.RegisterAssembly(assembly, flags);
					else
						bRet = regSrvs.UnregisterAssembly(assembly);
					return bRet;
				}
			}
			catch(ArgumentException)
			{
				// The file was not an assembly
				// Nothing to do here, as it's not actually an error
				// for this utility.
			}
			catch(Exception)
			{
				// Some other error...return false
				return false;
			}
			return false;
		}


		public static bool InstallAssembly(string strFileName, bool bInstall)
		{		
			// Commit must receive the same state dictionary that Install filled.
			IDictionary savedState = new Hashtable();
			try
			{
				string[] MyArgs = {""};
				// Throws when the file cannot be loaded or has no installers, ending in the
				// catches below.
				AssemblyInstaller.CheckIfInstallable(strFileName);
				AssemblyInstaller MyAssemblyInstaller = new AssemblyInstaller(strFileName, MyArgs);
				MyAssemblyInstaller.UseNewContext = true;
				if (bInstall)
				{
					try
					{
						MyAssemblyInstaller.Install(savedState);
					}
					catch
					{
						MyAssemblyInstaller.Rollback(savedState);
						throw;
					}
					MyAssemblyInstaller.Commit(savedState);
				}
				else
				{
					MyAssemblyInstaller.Uninstall(savedState);
				}
			}
			catch(ArgumentException)
			{
				// The file was not an assembly
			}
			catch(Exception)
			{
				// Some other error...return false
				return false;
			}
			return true;
			
		}

		[STAThread]
		static void Main(string[] args)
		{
			string strFileName;
			string strOption;

			bool bInstall = true;
			bool bInstallCOM = false;
			bool bUninstallCOM = false;

			if(args.Length != 0)
			{
				strFileName = args[0];
				if(args.Length > 1)
				{
					for(int i=1; i<args.Length;i++)
					{
						strOption = args[i];
						// Options match case-insensitively, and later ones never clear earlier
						// ones.
						strOption = strOption.ToLower();
						if((strOption.CompareTo("-u")==0) || (strOption.CompareTo("/u")==0))
							bInstall = false;
						if((strOption.CompareTo("-r") == 0) || (strOption.CompareTo("/r") == 0))
							bInstallCOM = true;
						if((strOption.CompareTo("-ur")==0) || (strOption.CompareTo("/ur")==0))
							bUninstallCOM = true;
					}
				}
				// Installer classes always run, uninstalling when -u is given, and before any COM
				// step; return values are ignored, so failures leave no trace.
				InstallAssembly(strFileName, bInstall);
				if(bInstallCOM)
					RegisterAssemblyForCOM(strFileName, true);
				// With both -r and -ur, registering runs first and unregistering last.
				if(bUninstallCOM)
					RegisterAssemblyForCOM(strFileName, false);

			}
		}
	}
}
