using System;
using F1F2DirectConnection;

// Usage: dotnet run --project example -- CHANNEL "RESPONSE"
var modem = new Modem(UInt16.Parse(args[0]));
Console.WriteLine(modem.SetChannelRequest());
Console.WriteLine(modem.ResponseIsOk(args[1]));
