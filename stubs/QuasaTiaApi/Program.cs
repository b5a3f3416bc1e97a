// Stand-in for the university's backend: start-up, token, login and version check.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

public static class Program
{
    public static void Main(string[] args) => Server.Create(args).Run();
}

public static class Server
{
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
        var store = new Store(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "sample-data.json"));
        builder.Services.AddSingleton(store);
        var app = builder.Build();
        var gate = new SemaphoreSlim(1);
        app.Use(async (ctx, next) =>
        {
            ctx.Request.Path = new PathString(Regex.Replace(ctx.Request.Path.Value ?? "", "/{2,}", "/"));
            var path = ctx.Request.Path.Value.ToLowerInvariant();
            await gate.WaitAsync();
            try
            {
                if (path.StartsWith("/api/") && (!path.StartsWith("/api/users/") || path == "/api/users/login" && ctx.Request.Headers.Authorization.Count > 0) && !store.Tokens.Contains(ctx.Request.Headers.Authorization.ToString().Split(' ').Last()))
                    await Results.Text("Authorization has been denied for this request.", statusCode: 401).ExecuteAsync(ctx);
                else await next();
            }
            catch (ArgumentException e) { await Results.Text(e.Message, statusCode: 400).ExecuteAsync(ctx); }
            finally { gate.Release(); }
        });
        app.UseRouting();
        app.MapPost("/Token", async (HttpRequest q, Store s) =>
        {
            var f = await q.ReadFormAsync();
            string user = f["username"], pass = f["password"];
            var svc = s.Rows("Servicio").FirstOrDefault();
            if (f["grant_type"] != "password" || svc == null || pass != svc.S("Password") || !(Ext.Eq(user, svc.S("UserName")) || s.User(user) != null))
                return Results.Json(new { error = "invalid_grant", error_description = "El nombre de usuario o la contraseña no son correctos." }, statusCode: 400);
            var token = Guid.NewGuid().ToString("N");
            s.Tokens.Add(token);
            return Results.Json(new Dictionary<string, object> { ["access_token"] = token, ["token_type"] = "bearer", ["expires_in"] = 86399,
                ["userName"] = user, [".issued"] = DateTime.Now.ToString("o"), [".expires"] = DateTime.Now.AddDays(1).ToString("o") });
        });
        app.MapPost("/api/Users/Login", (JsonObject b, Store s) =>
        {
            var u = s.User(b.S("Email"));
            return u == null || u.S("Password") != b.S("Password") ? Results.Text("Usuario o contraseña incorrectos.", statusCode: 400) : Results.Json(s.Empleado(u));
        });
        app.Get("/api/Users/API_VerificarVersionAPP", (q, s) =>
        {
            var v = s.Rows("Versiones", r => Ext.Eq(r.S("app"), q.P("i_app")) && Ext.Eq(r.S("plataforma"), q.P("i_plataforma"))).FirstOrDefault();
            return v == null || (Ver(q.P("i_CurrentVersion")), Ver(q.P("i_CurrentBuild"))).CompareTo((Ver(v.S("Version")), Ver(v.S("Build")))) >= 0
                ? "A" : v.S("Mensaje") + "*" + v.S("Url");
        });
        SeguridadRoutes.Map(app);
        EstudiantesRoutes.Map(app);
        ServiciosRoutes.Map(app);
        return app;
    }

    static Version Ver(string s) => Version.TryParse(s.Contains('.') ? s : s + ".0", out var v) ? v : new Version(0, 0);
}
