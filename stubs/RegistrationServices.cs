// Stand-in for Mono's unimplemented RegistrationServices: writes an assembly's COM class keys.
using System.Reflection;
using Microsoft.Win32;

namespace System.Runtime.InteropServices
{
	public class RegistrationServices
	{
		public bool RegisterAssembly(Assembly assembly, AssemblyRegistrationFlags flags)
		{
			Type[] classes = ComClasses(assembly);
			foreach(Type type in classes)
				using(RegistryKey key = Registry.ClassesRoot.CreateSubKey(ClassKey(type) + @"\InprocServer32"))
				{
					// Unlike .NET, this writes no mscoree.dll default value, ThreadingModel,
					// RuntimeVersion or ProgId.
					key.SetValue("Class", type.FullName);
					key.SetValue("Assembly", assembly.FullName);
					if((flags & AssemblyRegistrationFlags.SetCodeBase) != 0)
						key.SetValue("CodeBase", assembly.CodeBase);
				}
			return classes.Length > 0;
		}

		public bool UnregisterAssembly(Assembly assembly)
		{
			Type[] classes = ComClasses(assembly);
			foreach(Type type in classes)
				Registry.ClassesRoot.DeleteSubKeyTree(ClassKey(type), false);
			return classes.Length > 0;
		}

		static string ClassKey(Type type)
		{
			return @"CLSID\" + type.GUID.ToString("B");
		}

		static Type[] ComClasses(Assembly assembly)
		{
			return Array.FindAll(assembly.GetExportedTypes(), delegate(Type type)
			{
				ComVisibleAttribute visible = (ComVisibleAttribute)(Attribute.GetCustomAttribute(type, typeof(ComVisibleAttribute))
					?? Attribute.GetCustomAttribute(assembly, typeof(ComVisibleAttribute)));
				return type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null && (visible == null || visible.Value);
			});
		}
	}
}
