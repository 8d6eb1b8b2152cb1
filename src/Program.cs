using System;
using System.IO;
using log4net;
using System.Reflection;

namespace Skuldastada_TestConsole
{
    class Program
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static string mFile;
        private static string mUser;
        private static string mPassword;
        private static string mMethod;

        static void Main(string[] args)
        {
            try
            {
                //Kall paa hjelpemetode som foer variabler av parametere over til lokale variabler ovenfor.
                if (ProcessArgs(args))
                {
                    //If missing then set to default methode -> Validate
                    if (mMethod == null)
                    {
                        // The default is applied only when no M argument was given; an empty M:
                        // value stays empty and matches neither method.
                        mMethod = "validate";
                    }
                    
                    //Read file and pass to methode.

                    FileInfo f = new FileInfo(mFile);
                    using StreamReader s = f.OpenText();

                    string sentFile = s.ReadToEnd();

                    //Set username and password
                    WsSkuldastada skuldaStada = new WsSkuldastada(mUser, mPassword);
                    
                    //Invoke call to ws one way of other wa all depending on parameters
                    if ( mMethod.ToLower() == "send" )
                    {
                        Console.WriteLine(skuldaStada.Send(sentFile));
                    }else if ( mMethod.ToLower() == "validate")
                    {
                        Console.WriteLine(skuldaStada.Validate(sentFile));
                    }

                }
            }
            catch (FileNotFoundException f)
            {
                Console.WriteLine("File Not found: "+ f.FileName);
                Log.Error(f.Message, f);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message +"\n" + e.InnerException);
                Log.Error(e.Message, e);
            }
          
        }

        //Metode for å processere parameterer
        private static bool ProcessArgs( string[] args )
        {
            // No arguments means false, so Main does nothing and prints no help.
            if (args != null && args.Length > 0)
            {
                //External app that is maintained with parameters
                /*
                 * F: File with path and name
                 * U: Username
                 * P: Password
                 * M: Method. Either send or Validate. 
                 *  
                 * */
                if ( args[0].ToLower() == "help" )
                {
                    PrintHelp();
                    return false;
                }

                foreach (var arg in args)
                {                    
                    // Split into at most two parts, so only the first colon separates name from
                    // value; "F:C:\file.xml" keeps "C:\file.xml" as the value. An argument with no
                    // colon yields one part, and a recognized name without a colon throws
                    // IndexOutOfRangeException on tmp[1], which Main catches and prints.
                    string[] tmp = arg.Split(new[] { ':' }, 2);
                    
                    //Switch on what parameter this is and fill it with value
                    switch ( tmp[0].ToUpper() )
                    {
                        case "F":
                            mFile = tmp[1];
                            break;
                        case "U":
                            mUser = tmp[1];
                            break;
                        case "P":
                            mPassword = tmp[1];
                            break;
                        case "M":
                            mMethod = tmp[1];
                            break;
                        default:
                            break;
                    }
                }
                // True even when F was never given, so mFile can still be null when Main builds
                // the FileInfo.
                return true;
            }
            return false;
        }

        private static void PrintHelp()
        {
            Console.WriteLine("----------------PARAMETERS----------------");
            Console.WriteLine("All parameters need to have : (colon) after it and a value.  No spaces allowed");
            Console.WriteLine("");
            Console.WriteLine("F:  Filename with path.");
            Console.WriteLine("U:  Username of user sending. Use the user demoUser for testing purposes");
            Console.WriteLine("P:  Passord of user.  Password for user demoUser is <password>");
            Console.WriteLine("M:  Mehtod to invoke.  Either send or validate.");
            Console.WriteLine("Example:  Skuldastada-TestConsole F:C:\\file.xml U:demoUser P:<password> M:validate");
            Console.WriteLine("help:  Print help for console");
            Console.WriteLine("--------------------------------------------");
        }
    }
}
