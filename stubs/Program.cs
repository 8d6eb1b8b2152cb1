// Stand-in for the Skuldastada web service: lets in demoUser with the password given as the
// setting Password, checks that a posted file is well-formed XML and keeps a sent one in received/.
using System.Net.Http.Headers;
using System.Text;
using System.Xml;

var app = WebApplication.CreateBuilder(args).Build();
string password = app.Configuration["Password"];

app.MapPost("/{method:regex(^(send|validate)$)}", async (string method, HttpRequest request) =>
{
    //Basic authentication of demoUser
    AuthenticationHeaderValue.TryParse(request.Headers.Authorization, out var authorization);
    string credentials = authorization?.Scheme == "Basic" ? Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Parameter ?? "")) : null;
    if (password == null || credentials != "demoUser:" + password)
    {
        return Results.Text("Access denied", statusCode: 401);
    }

    string file = await new StreamReader(request.Body).ReadToEndAsync();
    try
    {
        new XmlDocument().LoadXml(file);
    }
    catch (XmlException e)
    {
        return Results.Text("Invalid: " + e.Message);
    }
    if (method == "validate")
    {
        return Results.Text("Valid");
    }

    //Keep the sent file under a new name
    string name = Guid.NewGuid() + ".xml";
    Directory.CreateDirectory("received");
    await File.WriteAllTextAsync(Path.Combine("received", name), file);
    return Results.Text("Received as " + name);
});

app.Run();
