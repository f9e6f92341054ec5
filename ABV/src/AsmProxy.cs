/*
 * Loads ABV.Plugin implementations from the DLLs in this assembly's own folder, picking files by
 * the host's major version, and passes the host's load and unload calls on to them. OnLoad
 * attaches an assembly resolve handler, then loads each candidate DLL, creates its ABV.Plugin,
 * calls on_load and keeps it. OnUnLoad calls on_unload on each kept plugin and then detaches the
 * handler. The resolve handler first reuses an already loaded assembly with the same simple name,
 * and otherwise loads one by partial name.
 */
using Act.UI;
using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace ABV
{
    public class AsmProxy : IPlugin
    {
        /// <summary>
        /// Holds the plugins whose on_load returned without throwing; OnUnLoad walks this list.
        /// </summary>
        ArrayList _plugins = new ArrayList();
        public AsmProxy()
            : base()
        {
        }

        public void OnLoad(ActApplication app)
        {
            string prodVer = app.ProductVersion;
            string major = prodVer.Split('.')[0];
            // For example "10.2.1" gives 10; a non-numeric first part throws out of OnLoad before
            // the resolve handler is attached.
            int majorVer = int.Parse(major);

            //
            // Add assembly resolve handling
            //
            AppDomain.CurrentDomain.AssemblyResolve += OnAsmResolve;

            //
            // Get the actual ABV.Plugin
            //
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            foreach (string fname in Directory.GetFiles(path, "*.dll"))
            {
                try
                {
                    // Filter per ACT version
                    if (fname.EndsWith("9.dll") && majorVer > 9)
                        continue;
                    // With major 10 a file ending 9.dll is skipped and one ending 10.dll is kept;
                    // with major 9 the reverse happens, and files ending in neither are tried for
                    // every version.
                    if (fname.EndsWith("10.dll") && majorVer < 10)
                        continue;

                    Assembly asm = Assembly.LoadFrom(fname);

                    if (Assembly.GetExecutingAssembly().Equals(asm))
                        continue;

                    // Passing true makes a missing ABV.Plugin type raise TypeLoadException, which
                    // the handler below skips silently.
                    Type ptype = asm.GetType("ABV.Plugin", true, false);
                    object iplug = asm.CreateInstance(ptype.ToString());
                    // A type that does not implement IABVPlugin throws InvalidCastException here,
                    // and the general handler shows it in a message box.
                    IABVPlugin p = (IABVPlugin)iplug;
                    p.on_load(app);
                    // Added only after on_load succeeds, so a plugin whose load failed is never
                    // unloaded.
                    _plugins.Add(p);
                }
                catch (System.TypeLoadException)
                {
                    continue;
                }
                catch (System.BadImageFormatException)
                {
                }
                catch (System.IO.FileLoadException)
                {
                    continue;
                }
                catch (System.Exception e)
                {
                    System.Windows.Forms.MessageBox.Show(e.ToString());
                    continue;
                }
            }
        }

        public void OnUnLoad()
        {
            foreach (IABVPlugin p in _plugins)
                if (p != null)
                {
                    try
                    {
                        p.on_unload();
                    }
                    catch (System.Exception e)
                    {
                        System.Windows.Forms.MessageBox.Show(e.ToString());
                    }
                }
            // Detached last so plugins can still resolve dependencies during on_unload.
            AppDomain.CurrentDomain.AssemblyResolve -= OnAsmResolve;
        }

        private System.Reflection.Assembly OnAsmResolve(object sender, ResolveEventArgs args)
        {
            int comma = args.Name.IndexOf(',');
            // "Foo, Version=..." gives "Foo"; the comma appended in the match below keeps "FooBar"
            // from matching "Foo".
            string name = comma < 0 ? args.Name : args.Name.Substring(0, comma);

            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                if (asm.FullName.StartsWith(name + ','))
                    return asm;

            // The handler is detached while loading to avoid infinite recursion.
            try
            {
                AppDomain.CurrentDomain.AssemblyResolve -= OnAsmResolve;
                return Assembly.LoadWithPartialName(name);
            }
            catch
            {
                // Null tells the runtime the assembly could not be resolved.
                return null;
            }
            finally
            {
                // Reattached on every path, including after a failed load.
                AppDomain.CurrentDomain.AssemblyResolve += OnAsmResolve;
            }
        }
    }
}
