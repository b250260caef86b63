// Stand-in for the network camera device used by tests and manual runs.
// Entry point: reads the options, loads the document, serves HTTP (and mDNS with --mdns) until killed.
using CameraStandIn;

var options = Options.Parse(args);
var document = new CameraDocument(options.DataPath, options);
var http = new HttpFrontend(options, document);
http.Start();
if (options.Mdns) new MdnsAnnouncer(options).Start();
Console.WriteLine($"listening http://{options.Host}:{options.Port}");
await http.ServeAsync();
