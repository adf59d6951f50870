// The stand-in phone on the console: one command a line from standard input (see Phone.Help).
//   dotnet run --project stubs/Device -- [--setting KEY=VALUE]... [--data DIR] [--fresh] [--model NAME]
using System;
using System.Collections.Generic;
using System.IO;
using StandinPhone;

// Parses the options, then passes standard input to the phone line by line until it is off or
// input ends; exits 2 on bad arguments, 1 after a crash, else 0.
var settings = new Dictionary<string, string>();
var data = Path.Combine(Path.GetTempPath(), "lansatec-phone");
var fresh = false;
for (var i = 0; i < args.Length; i++)
{
    if (args[i] == "--setting" && i + 1 < args.Length && args[i + 1].Contains('='))
    {
        var kv = args[++i].Split('=', 2);
        settings[kv[0]] = kv[1];
    }
    else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
    else if (args[i] == "--fresh") fresh = true;
    else if (args[i] == "--model" && i + 1 < args.Length) Xamarin.Essentials.DeviceInfo.Model = args[++i];
    else { Console.Error.WriteLine("usage: Device [--setting KEY=VALUE]... [--data DIR] [--fresh] [--model NAME]"); return 2; }
}
if (fresh && Directory.Exists(data)) Directory.Delete(data, true);

var phone = new Phone(data) { Live = Console.Out };
Console.WriteLine($"[phone] disk {phone.Root}; {Phone.Help}");
phone.Start(settings);
string line;
while (!phone.IsOff && (line = Console.ReadLine()) != null)
{
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    phone.Execute(line);
}
phone.Stop();
Console.WriteLine($"[phone] {phone.Errors.Count} crash(es)");
return phone.Errors.Count == 0 ? 0 : 1;
