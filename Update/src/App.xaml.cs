/*
 * Given three arguments, runs the first program until it exits, starts the second with updateok,
 * then deletes the first program's file and a folder.
 */
namespace Update {
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
        
        /// <summary>
        /// With fewer than three arguments, nothing is run or deleted.
        /// </summary>
        private void Application_Startup(object sender, System.Windows.StartupEventArgs e) { if (e.Args.Length < 3) { return; } //arg[0] exe del ; arg[1] exe run ; ag[2] old exe dir 
 // The one Process object is reused, so the second program starts only after the first has exited.
 System.Threading.Thread.Sleep(1000); System.Diagnostics.Process proc = new System.Diagnostics.Process() { StartInfo = { UseShellExecute = true, FileName = e.Args[0] } }; proc.Start(); proc.WaitForExit(); proc.StartInfo.Arguments = "updateok"; proc.StartInfo.FileName = e.Args[1]; proc.StartInfo.UseShellExecute = true; proc.Start();         
                                                                                                                                        System.IO.File.Delete(e.Args[0]);
                                                                                                                                        // The true flag deletes the folder with all its
                                                                                                                                        // contents.
                                                                                                                                        System.IO.Directory.Delete(e.Args[2], true);
        }
    }
}
