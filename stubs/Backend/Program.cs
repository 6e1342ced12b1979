// Stand-in for the maker's back end: serves the localhost address given on the command line,
// prints the parameters of every call and answers each with the given XML commands file.
using System;
using System.IO;
using System.Net;
using System.Web;

namespace Backend
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: Backend.exe http://localhost:5080/api/ commands.xml");
                return;
            }
            var listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("Listening on {0}", args[0]);
            while (true)
            {
                var context = listener.GetContext();
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    var form = HttpUtility.ParseQueryString(reader.ReadToEnd());
                    Console.WriteLine("Call to {0}", context.Request.Url);
                    foreach (string name in form)
                        Console.WriteLine("  {0} = {1}", name, form[name]);
                }
                byte[] reply = File.ReadAllBytes(args[1]);
                context.Response.ContentType = "text/xml";
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }
    }
}
