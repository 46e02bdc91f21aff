// Stand-in for the feedback web service, which cannot be had here. It takes the form that
// FeedbackModel posts, answers 400 when name, email or text is missing, and otherwise saves the
// fields and any attached file into a folder of its own and answers 200.
// Start: dotnet run --project stubs/FeedbackService --urls http://127.0.0.1:5080
var builder = WebApplication.CreateBuilder(args);
builder.WebHost.ConfigureKestrel(options => options.Limits.MaxRequestBodySize = null);
var app = builder.Build();
var folder = Path.Combine(AppContext.BaseDirectory, "submissions");
string[] fields = { "name", "email", "text" };

app.MapPost("/views/feedback", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    if (fields.Any(field => string.IsNullOrEmpty(form[field])))
    {
        return Results.BadRequest();
    }

    var submission = Directory.CreateDirectory(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff"))).FullName;
    await File.WriteAllLinesAsync(Path.Combine(submission, "fields.txt"), fields.Select(field => $"{field}: {form[field]}"));
    foreach (var file in form.Files)
    {
        await using var stream = File.Create(Path.Combine(submission, Path.GetFileName(file.FileName)));
        await file.CopyToAsync(stream);
    }

    var files = string.Join(", ", form.Files.Select(file => $"{file.Name}={file.FileName} ({file.ContentType}, {file.Length} bytes)"));
    Console.WriteLine($"Feedback from {form["name"]} <{form["email"]}>, files: [{files}], saved in {submission}");
    return Results.Ok();
});

app.Run();
