// A small replacement for the content servers (BASE_OLD and BASE_NEW in src/Request.cs) and the
// statistics server (src/Statistics.cs), whose addresses can't be reached here. The app's requests
// come through the standard http_proxy setting: it takes absolute-form request lines and answers by
// each request's Host, from catalogue.json and the files beside it (files/, on any host). Each
// statistic is logged a line: its key (u3) and value (u4).
using System.Text.Json.Nodes;

public static class ContentServer
{
	public const string OLD_HOST = "media-old.example";
	public const string NEW_HOST = "content-new.example";
	public const string STATISTICS_HOST = "stats.example";

	/// <summary>
	/// Listens on url (port 0: any free one, see Urls). Statistics go to the file statsLog, or to
	/// standard output when it is null.
	/// </summary>
	public static WebApplication Start(string url, string statsLog)
	{
		WebApplicationBuilder builder = WebApplication.CreateBuilder();
		builder.Logging.ClearProviders();
		WebApplication app = builder.Build();
		app.Urls.Add(url);
		string folder = AppContext.BaseDirectory;
		JsonNode catalogue = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "catalogue.json")));
		object log_lock = new object();
		app.Run(async context =>
		{
			HttpRequest request = context.Request;
			string path = request.Path.Value.Trim('/');
			if (path.StartsWith("files/"))
			{
				string file = Path.Combine(folder, "files", Path.GetFileName(path));
				if (File.Exists(file))
				{
					context.Response.ContentType = file.EndsWith(".png") ? "image/png" : "application/octet-stream";
					await context.Response.SendFileAsync(file);
					return;
				}
			}
			else if (request.Host.Host == STATISTICS_HOST)
			{
				string line = "u3=" + request.Query["u3"] + " u4=" + request.Query["u4"];
				lock (log_lock)
				{
					if (statsLog == null)
						Console.WriteLine("[statistics] " + line);
					else
						File.AppendAllText(statsLog, line + Environment.NewLine);
				}
				return;
			}
			else
			{
				JsonNode answer = Answer(catalogue, request.Host.Host + "/" + path, request.Query);
				if (answer != null)
				{
					context.Response.ContentType = "application/json; charset=utf-8";
					await context.Response.WriteAsync(answer.ToJsonString());
					return;
				}
			}
			context.Response.StatusCode = 404;
		});
		app.Start();
		return app;
	}

	static JsonNode Answer(JsonNode catalogue, string address, IQueryCollection query)
	{
		string type = query["type"];
		switch (address)
		{
			case OLD_HOST + "/android/list":
				List<JsonNode> list = Select(catalogue["old"], e => string.IsNullOrEmpty(type) || (string)e["type"] == type);
				return new JsonObject { ["rtn"] = 0, ["total_count"] = list.Count, ["data"] = Page(list, query) };
			case OLD_HOST + "/android/sublist":
				JsonNode content = Find(catalogue["old"], query["vrid"]);
				return new JsonObject
				{
					["type"] = content == null ? "" : (string)content["type"],
					["introduction"] = content == null ? "" : (string)content["introduction"],
					["sublist"] = content == null ? new JsonArray() : content["sublist"].DeepClone(),
				};
			case OLD_HOST + "/android/banner":
				return new JsonObject { ["rtn"] = 0, ["data"] = Page(Select(catalogue["banners"], e => string.IsNullOrEmpty(type) || (string)e["type"] == type), query) };
			case NEW_HOST + "/list":
				if (query["class"] == "common_game")
					return Detail(Select(catalogue["games"], e => !(bool)e["oculus"]), query);
				if (query["list_type"] == "internet_video")
					return Detail(Select(catalogue["videos"], e => ((int)e["list_tag"] == 0) == (query["list_tag"] == "0")), query);
				return Detail(new List<JsonNode>(), query);
			case NEW_HOST + "/3d_oc_list":
				return Detail(Select(catalogue["games"], e => (bool)e["oculus"]), query);
			case NEW_HOST + "/info":
				JsonNode item = Find(catalogue["games"], query["vrid"]) ?? Find(catalogue["videos"], query["vrid"]);
				return new JsonObject { ["rtn"] = item == null ? 1 : 0, ["msg"] = item == null ? "not found" : "", ["data"] = item == null ? null : item.DeepClone() };
		}
		return null;
	}

	static List<JsonNode> Select(JsonNode array, Func<JsonNode, bool> predicate)
	{
		return array.AsArray().Where(predicate).ToList();
	}

	static JsonNode Find(JsonNode array, string vrid)
	{
		return array.AsArray().FirstOrDefault(e => (string)e["vrid"] == vrid);
	}

	/// <summary>
	/// The page asked for (page from 1, pagesize items); all of them without paging.
	/// </summary>
	static JsonArray Page(List<JsonNode> items, IQueryCollection query)
	{
		int page = int.TryParse(query["page"], out page) ? page : 1;
		int size = int.TryParse(query["pagesize"], out size) ? size : items.Count;
		return new JsonArray(items.Skip((page - 1) * size).Take(size).Select(e => e.DeepClone()).ToArray());
	}

	static JsonNode Detail(List<JsonNode> items, IQueryCollection query)
	{
		JsonArray detail = Page(items, query);
		JsonObject data = new JsonObject { ["total_count"] = items.Count, ["current_page"] = int.TryParse(query["page"], out int page) ? page : 1, ["current_size"] = detail.Count, ["detail"] = detail };
		return new JsonObject { ["rtn"] = 0, ["msg"] = "", ["data"] = data };
	}

	/// <summary>
	/// ContentServer [PORT [STATISTICS_LOG]]: port 8765 unless given.
	/// </summary>
	public static void Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : "8765";
		WebApplication app = Start("http://127.0.0.1:" + port, args.Length > 1 ? args[1] : null);
		Console.WriteLine("[server] listening on " + string.Join(", ", app.Urls));
		app.WaitForShutdown();
	}
}
