// Stand-in for the hub server, for running UnrealHub on one machine. It is not the real server:
// it serves the endpoints that the client calls, with the request and answer shapes of their
// callers, keeps databases, tables and rows in memory, and stores files under a folder on disk.
// The client reaches it through HTTP_PROXY=http://127.0.0.1:PORT, so hub.example needs no change.
// Accounts, tokens and the official hub data come from seed.json.
using System.IO.Compression;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")))!.AsObject();
string officialToken = (string)seed["officialToken"]!;
var developers = seed["developers"]!.AsArray().Select(d => d!.AsObject()).ToList();
var databases = new Dictionary<string, Dictionary<string, List<JsonObject>>>();
int nextId = 1;
object gate = new();
string files = Path.GetFullPath(builder.Configuration["Files"] ?? Path.Combine(AppContext.BaseDirectory, "hub-files"));
Directory.CreateDirectory(files);

JsonObject? Developer(string? token) => developers.FirstOrDefault(d => (string?)d["account"]!["spaceToken"] == token);
bool Known(string? token) => token == officialToken || Developer(token) != null;
IResult Refused() => Results.Json(new { success = false, message = "Token无效" }, statusCode: 401);
IResult Answer(bool success, string message) => Results.Json(new { success, message });
string? Field(JsonNode? body, string key) => body?[key]?.ToString();

// A path sent by the client, kept inside the files folder.
string? Local(string? path)
{
    string full = Path.GetFullPath(Path.Combine(files, path ?? ""));
    return full.StartsWith(files + Path.DirectorySeparatorChar) ? full : null;
}

List<JsonObject>? Table(string? db, string? table)
{
    return databases.TryGetValue(db ?? "", out var tables) && tables.TryGetValue(table ?? "", out var rows) ? rows : null;
}

const string api = "/wp-json/hub/api/";

// Sign-in, official data and the space's settings
app.MapPost(api + "developer_login", async (HttpRequest request) =>
{
    var body = await JsonNode.ParseAsync(request.Body);
    if (Field(body, "apitoken") != officialToken) return Refused();
    var developer = developers.FirstOrDefault(d => (string?)d["account"]!["user_name"] == Field(body, "username"));
    if (developer == null || (string?)developer["password"] != Field(body, "password"))
        return Results.Json(new { success = false, message = "用户名或密码错误" }, statusCode: 401);
    var answer = developer["account"]!.DeepClone().AsObject();
    answer["success"] = true;
    answer["message"] = "登录成功";
    return Results.Json(answer);
});

app.MapPost(api + "Get_FficialData", async (HttpRequest request) =>
{
    var body = await JsonNode.ParseAsync(request.Body);
    if (Field(body, "apiToken") != officialToken) return Refused();
    var answer = seed["official"]!.DeepClone().AsObject();
    answer["success"] = true;
    answer["message"] = "ok";
    return Results.Json(answer);
});

app.MapPost(api + "Get_GetdeveloperData", async (HttpRequest request) =>
{
    var developer = Developer(Field(await JsonNode.ParseAsync(request.Body), "apiToken"));
    if (developer == null) return Refused();
    var answer = developer["config"]!.DeepClone().AsObject();
    answer["success"] = true;
    answer["message"] = "ok";
    return Results.Json(answer);
});

// The space's named values (space_sort ...): form user_id, name, token[, readdata]
foreach (string path in new[] { "get_Hub_Parameter", "get_SystemConfiguration" })
{
    app.MapPost(api + path, async (HttpRequest request) =>
    {
        var form = await request.ReadFormAsync();
        var developer = Developer(form["token"]);
        if (developer == null || developer["account"]!["user_id"]!.ToString() != form["user_id"]) return Refused();
        lock (gate) return Results.Json(new { success = true, spacedata = developer["data"]![form["name"].ToString()]?.ToString() });
    });
}

// readdata becomes the value of the one name.
foreach (string path in new[] { "authorization", "set_SystemConfiguration" })
{
    app.MapPost(api + path, async (HttpRequest request) =>
    {
        var form = await request.ReadFormAsync();
        var developer = Developer(form["token"]);
        if (developer == null || developer["account"]!["user_id"]!.ToString() != form["user_id"]) return Refused();
        lock (gate) developer["data"]![form["name"].ToString()] = form["readdata"].ToString();
        return Answer(true, "修改成功");
    });
}

// Tables: JSON token, database_name, table_name
app.MapPost(api + "create_application_table", async (HttpRequest request) =>
{
    var body = await JsonNode.ParseAsync(request.Body);
    if (!Known(Field(body, "token"))) return Refused();
    lock (gate)
    {
        var tables = databases.TryGetValue(Field(body, "database_name")!, out var found) ? found : databases[Field(body, "database_name")!] = new();
        if (tables.ContainsKey(Field(body, "table_name")!)) return Answer(true, "数据表已存在");
        tables[Field(body, "table_name")!] = new();
        return Answer(true, "数据表创建成功");
    }
});

app.MapPost(api + "delete_application_table", async (HttpRequest request) =>
{
    var body = await JsonNode.ParseAsync(request.Body);
    if (!Known(Field(body, "token"))) return Refused();
    lock (gate)
    {
        bool removed = databases.TryGetValue(Field(body, "database_name") ?? "", out var tables) && tables.Remove(Field(body, "table_name")!);
        return Answer(removed, removed ? "数据表已删除" : "数据表不存在");
    }
});

app.MapPost(api + "get_table_contents", async (HttpRequest request) =>
{
    var body = await JsonNode.ParseAsync(request.Body);
    if (!Known(Field(body, "token"))) return Refused();
    lock (gate)
    {
        var rows = Table(Field(body, "database_name"), Field(body, "table_name"));
        if (rows == null) return Answer(false, "数据表不存在");
        var columns = rows.SelectMany(row => row.Select(member => member.Key)).Distinct().ToList();
        return Results.Json(new { success = true, message = "ok", columns, data = rows, isEmpty = rows.Count == 0 });
    }
});

// The client's read of a category takes the bare folder name; the table is "GARROLIA" + folder.
app.MapPost(api + "ReadALLContentsTable", async (HttpRequest request) =>
{
    var body = await JsonNode.ParseAsync(request.Body);
    if (!Known(Field(body, "Token"))) return Refused();
    lock (gate)
    {
        var rows = Table(Field(body, "database_name"), "GARROLIA" + Field(body, "table_name"));
        if (rows == null || rows.Count == 0) return Results.Json(new { success = true, message = "0", data = "" });
        return Results.Json(new { success = true, message = "1", data = new JsonArray(rows.Select(row => row.DeepClone()).ToArray()).ToJsonString() });
    }
});

// Rows: JSON Token, db, table, json_content[, name]; rows are found by 应用英文名
app.MapPost(api + "create_application_row", async (HttpRequest request) =>
{
    var body = await JsonNode.ParseAsync(request.Body);
    if (!Known(Field(body, "Token"))) return Refused();
    lock (gate)
    {
        var rows = Table(Field(body, "db"), Field(body, "table"));
        if (rows == null) return Answer(false, "数据表不存在");
        var row = JsonNode.Parse(Field(body, "json_content")!)!.AsObject();
        row["id"] = nextId++;
        rows.Add(row);
        return Results.Json(new { success = true, message = "创建成功", insert_id = row["id"]!.ToString() });
    }
});

app.MapPost(api + "update_application_by_lettername", async (HttpRequest request) =>
{
    var body = await JsonNode.ParseAsync(request.Body);
    if (!Known(Field(body, "Token"))) return Refused();
    lock (gate)
    {
        var row = Table(Field(body, "db"), Field(body, "table"))?.FirstOrDefault(r => r["应用英文名"]?.ToString() == Field(body, "name"));
        if (row == null) return Answer(false, "应用不存在");
        foreach (var member in JsonNode.Parse(Field(body, "json_content")!)!.AsObject())
            if (member.Key != "id") row[member.Key] = member.Value?.DeepClone();
        return Answer(true, "修改成功");
    }
});

app.MapPost(api + "delete_application_row", async (HttpRequest request) =>
{
    var body = await JsonNode.ParseAsync(request.Body);
    if (!Known(Field(body, "Token"))) return Refused();
    lock (gate)
    {
        var rows = Table(Field(body, "db"), Field(body, "table"));
        // Deleting a row that is not there, as the back office does for an item never shared, is no error.
        int removed = rows?.RemoveAll(r => r["应用英文名"]?.ToString() == Field(body, "name")) ?? 0;
        return Answer(true, removed > 0 ? "删除成功" : "应用不存在");
    }
});

app.MapPost(api + "check_application_exists", async (HttpRequest request) =>
{
    var body = await JsonNode.ParseAsync(request.Body);
    if (!Known(Field(body, "admin_token"))) return Refused();
    lock (gate)
    {
        var rows = Table(Field(body, "database_name"), Field(body, "table_name"));
        bool found = rows?.Any(r => r[Field(body, "row_name")!]?.ToString() == Field(body, "value_to_check")) ?? false;
        return Answer(true, found ? "1" : "0");
    }
});

// Files: multipart token, path[, file | zipFilePath], paths relative to the files folder
foreach (string path in new[] { "fileUpload", "ZIPfileUpload" })
{
    app.MapPost(api + path, async (HttpRequest request) =>
    {
        var form = await request.ReadFormAsync();
        if (!Known(form["token"])) return Refused();
        var file = form.Files["file"];
        string? folder = Local(form["path"]);
        if (file == null || folder == null) return Answer(false, "参数错误");
        string? target = Local(Path.Combine(form["path"].ToString(), Path.GetFileName(file.FileName)));
        Directory.CreateDirectory(folder);
        await using (var stream = File.Create(target!)) await file.CopyToAsync(stream);
        return Answer(true, "上传成功");
    });
}

app.MapPost(api + "FileDeleteFile", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    if (!Known(form["token"])) return Refused();
    string? target = Local(form["path"]);
    if (target == null || !File.Exists(target)) return Answer(false, "文件不存在");
    File.Delete(target);
    return Answer(true, "删除成功");
});

app.MapPost(api + "FolderDelete", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    if (!Known(form["token"])) return Refused();
    string? target = Local(form["path"]);
    if (target == null || !Directory.Exists(target)) return Answer(false, "文件夹不存在");
    Directory.Delete(target, true);
    return Answer(true, "删除成功");
});

app.MapPost(api + "ZipFile", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    if (!Known(form["token"])) return Refused();
    string? folder = Local(form["path"]);
    string? zip = Local(form["zipFilePath"]);
    if (folder == null || zip == null || !File.Exists(zip)) return Answer(false, "压缩包不存在");
    ZipFile.ExtractToDirectory(zip, folder, true);
    return Answer(true, "解压成功");
});

app.MapPost(api + "getFolderSizeInMB", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    if (!Known(form["token"])) return Refused();
    string? folder = Local(form["path"]);
    long bytes = folder != null && Directory.Exists(folder)
        ? new DirectoryInfo(folder).EnumerateFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) : 0;
    return Results.Json(new { success = true, message = "ok", data = (bytes / 1048576.0).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) });
});

// Stored files, for the client's GET and HEAD
var types = new Microsoft.AspNetCore.StaticFiles.FileExtensionContentTypeProvider();
app.MapMethods("/GARROLIA/{**path}", new[] { "GET", "HEAD" }, (string path) =>
{
    string? target = Local("GARROLIA/" + path);
    if (target == null || !File.Exists(target)) return Results.NotFound();
    return Results.File(target, types.TryGetContentType(target, out var type) ? type : "application/octet-stream", enableRangeProcessing: true);
});

app.Run();
