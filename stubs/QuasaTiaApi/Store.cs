// Stand-in for the university's backend: the tables held in memory and the helpers that read them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

public class Store
{
    public Dictionary<string, List<JsonObject>> Tables { get; } = new Dictionary<string, List<JsonObject>>();
    public HashSet<string> Tokens { get; } = new HashSet<string>();

    public Store(string file)
    {
        foreach (var t in JsonNode.Parse(File.ReadAllText(file)).AsObject())
            Tables[t.Key] = t.Value.AsArray().Select(r => r.DeepClone().AsObject()).ToList();
    }

    public List<JsonObject> T(string table) => Tables.TryGetValue(table, out var l) ? l : Tables[table] = new List<JsonObject>();
    public IEnumerable<JsonObject> Rows(string table, Func<JsonObject, bool> f = null) => T(table).Where(f ?? (_ => true));
    public IEnumerable<JsonObject> Of(string table, string key, string value) => Rows(table, r => Ext.Eq(r.S(key), value));
    public bool Has(string table, params (string k, string v)[] key) => Rows(table, r => key.All(x => Ext.Eq(r.S(x.k), x.v))).Any();

    public JsonObject Set(string table, bool on, params (string k, string v)[] key)
    {
        if (key.Any(x => string.IsNullOrWhiteSpace(x.v))) throw new ArgumentException("Datos incompletos.");
        T(table).RemoveAll(r => key.All(x => Ext.Eq(r.S(x.k), x.v)));
        if (!on) return null;
        var row = new JsonObject(key.Select(x => KeyValuePair.Create(x.k, (JsonNode)x.v)));
        T(table).Add(row);
        return row;
    }

    public JsonObject User(string name) => Rows("Users", u => Ext.Eq(u.S("UserName"), name) || Ext.Eq(u.S("Email"), name)).FirstOrDefault();
    public List<string> Roles(string user) => Of("UserRoles", "UserName", user).Select(r => r.S("Cod_Rol")).ToList();

    public JsonObject Empleado(JsonObject u)
    {
        var e = u.With(new { Cod_Rol = string.Join(",", Roles(u.S("UserName"))) });
        e.Remove("Password");
        return e;
    }

    public JsonObject Student(string code) => Of("Students", "CodigoEstudiante", code).Select(Estudiante).FirstOrDefault();

    public JsonObject Estudiante(JsonObject st)
    {
        var nombre = st.S("Nombres") + " " + st.S("Apellidos");
        var foto = Has("Fotografias", ("CodigoEstudiante", st.S("CodigoEstudiante"))) ? $"fotosestudiantes/{st.S("CodigoEstudiante")}.jpg" : "";
        return st.With(new
        {
            Estudiante = nombre, FullName = nombre, Nombre = nombre, ImageUrl = foto, Image = foto, Ranking = Ranking(st.S("CodigoEstudiante")).ToString(),
            NombreCarrera = Of("Carreras", "CodigoCarrera", st.S("CodigoCarrera")).Select(c => c.S("NombreCarrera")).FirstOrDefault(),
            AnoCarreraLetras = Rows("Anios", a => Ext.Eq(a.S("CodigoCarrera"), st.S("CodigoCarrera")) && a.S("AnoCarrera") == st.S("AnoCarrera")).Select(a => a.S("AnoCarreraLetras")).FirstOrDefault()
        });
    }

    public IEnumerable<JsonObject> Activos() => Rows("Students", st => st.S("Activo") != "false").Select(Estudiante);

    public IEnumerable<JsonObject> Visibles(string user)
    {
        bool todos = Roles(user).Contains("1"), inactivos = Has("PermisoInactivos", ("UserName", user));
        return Rows("Students", st => (inactivos || st.S("Activo") != "false") && (todos
            || Has("UserStudents", ("UserName", user), ("CodigoEstudiante", st.S("CodigoEstudiante")))
            || Has("UserAnios", ("UserName", user), ("CodigoCarrera", st.S("CodigoCarrera")), ("AnoCarrera", st.S("AnoCarrera")))
            || Has("UserEdificios", ("UserName", user), ("CodigoEdificio", st.S("CodigoEdificio"))))).Select(Estudiante);
    }

    public static bool Busca(JsonObject st, string filtro) => st.S("CodigoEstudiante").Has(filtro) || st.S("Estudiante").Has(filtro);

    public List<JsonObject> Notas(string code) => Of("Historial", "CodigoEstudiante", code).ToList();
    public static decimal Prom(IEnumerable<JsonObject> notas)
    {
        var creditos = notas.Sum(r => r.D("Creditos"));
        return creditos == 0 ? 0 : Math.Round(notas.Sum(r => r.D("Calificacion") * r.D("Creditos")) / creditos, 2);
    }
    public int Ranking(string code) => 1 + Rows("Students").Count(s => Prom(Notas(s.S("CodigoEstudiante"))) > Prom(Notas(code)));

    public (int Ano, int Periodo) Actual => (T("PeriodoActual")[0]["Ano"].GetValue<int>(), T("PeriodoActual")[0]["Periodo"].GetValue<int>());
    public static int Periodo(DateTime d) => (d.Month - 1) / 4 + 1;
}

public static class Ext
{
    public static bool Eq(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
    public static bool Has(this string a, string b) => (a ?? "").Contains((b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);

    public static string S(this JsonObject r, string k)
    {
        var n = r.FirstOrDefault(p => Eq(p.Key, k)).Value;
        return n == null ? null : n is JsonValue v && v.TryGetValue(out string s) ? s : n.ToJsonString();
    }

    public static decimal D(this JsonObject r, string k) => decimal.TryParse(r.S(k), NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : 0;
    public static DateTime F(this JsonObject r, string k) => DateTime.TryParse(r.S(k), CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : DateTime.MinValue;

    public static JsonObject With(this JsonObject r, object extra)
    {
        var c = r.DeepClone().AsObject();
        foreach (var p in JsonSerializer.SerializeToNode(extra).AsObject()) c[p.Key] = p.Value?.DeepClone();
        return c;
    }

    public static string P(this HttpRequest q, string k) => q.Query.ContainsKey(k) ? q.Query[k].ToString() : q.RouteValues[k]?.ToString() ?? "";

    public static IResult Error(string message, int status = 404) => Results.Text(message, statusCode: status);

    public static void Get(this IEndpointRouteBuilder g, string path, Func<HttpRequest, Store, object> f) =>
        g.MapGet(path, (HttpRequest q, Store s) => { var o = f(q, s); return o as IResult ?? Results.Json(o); });

    public static void Post(this IEndpointRouteBuilder g, string path, Func<JsonObject, Store, object> f) =>
        g.MapPost(path, (JsonObject b, Store s) => f(b, s) as IResult ?? Results.Json(b));
}
