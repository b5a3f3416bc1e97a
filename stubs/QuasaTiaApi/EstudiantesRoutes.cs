// Stand-in for the university's backend: students, absences, annotations, grades, average calculator, classes.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

static class EstudiantesRoutes
{
    public static void Map(WebApplication app)
    {
        var g = app.MapGroup("/api/Estudiantes");
        g.Get("", (q, s) => s.Visibles(q.P("username")));
        g.Get("/{filtro}", (q, s) => s.Visibles(q.P("username")).Where(st => Store.Busca(st, q.P("filtro"))));
        g.Get("/GetHistorial_Promedio", (q, s) =>
        {
            var periodos = s.Notas(q.P("id")).GroupBy(r => (Ano: (int)r.D("Ano"), Periodo: (int)r.D("Periodo"))).OrderBy(p => p.Key).ToList();
            return periodos.Select((p, i) => new { p.Key.Ano, p.Key.Periodo, PromedioTrimestre = Store.Prom(p), PromGlobal = Store.Prom(periodos.Take(i + 1).SelectMany(x => x)) }).Reverse().ToList();
        });
        g.Get("/GetSP_Ranking_Est", (q, s) => s.Student(q.P("codigoEstudiante")) == null ? Ext.Error("Estudiante no encontrado") : new { Ranking = s.Ranking(q.P("codigoEstudiante")) });
        g.MapPost("/GetFaltaResumenBycod2", (JsonObject b, Store s) => s.Student(b.S("CodigoEstudiante")) == null ? Ext.Error("Estudiante no encontrado") : Results.Json(Resumen(s, b.S("CodigoEstudiante"))));
        g.Get("/GetFaltaResumenBycod2", (q, s) => s.Student(q.P("id")) == null ? new object[0] : new[] { Resumen(s, q.P("id")) });
        g.Get("/GetFaltaResumenBycod", (q, s) => Faltas(s, q.P("id"), true).GroupBy(f => f.F("FechaAccion").Year).OrderBy(a => a.Key).Select(a => (a, r: Resumen(s, q.P("id"))))
            .Select(x => new { Ano = x.a.Key, TotalAno = (int)x.a.Sum(f => f.D("Cant")), TotalFalta = x.r.Total, x.r.FaltaAnoActual, x.r.FaltaPeriodoActual }).ToList());
        g.Get("/GetFaltaStudenBycod", (q, s) => Faltas(s, q.P("id"), true));
        g.Get("/GetSp_ReporteFaltaPendienteAprovar", (q, s) => Faltas(s, q.P("codigoEstudiante"), false));
        g.Get("/API_Get_AnotacionesLIS", (q, s) => s.Of("Anotaciones", "CodigoEstudiante", q.P("CodigoEstudiantes")).OrderBy(a => a.F("Fechacreacion")));
        g.Post("/API_POST_Anotaciones", (b, s) =>
        {
            if (s.Student(b.S("i_CodigoEstudiante")) == null || string.IsNullOrWhiteSpace(b.S("i_Encabezado")) || string.IsNullOrWhiteSpace(b.S("i_Anotacion")))
                return Ext.Error("Anotación incompleta", 400);
            s.T("Anotaciones").Add(new JsonObject
            {
                ["CodigoAnotacion"] = s.Rows("Anotaciones").Select(a => (int)a.D("CodigoAnotacion")).DefaultIfEmpty().Max() + 1,
                ["CodigoEstudiante"] = b.S("i_CodigoEstudiante"), ["Encabezado"] = b.S("i_Encabezado"), ["Anotacion"] = b.S("i_Anotacion"),
                ["UsuarioCrea"] = b.S("i_Usuario"), ["Fechacreacion"] = DateTime.Now.ToString("s"), ["EstadoAnotacion"] = "Registrada", ["Porcentaje"] = 100, ["Extra"] = ""
            });
            return null;
        });
        app.Get("/api/HistorialList/GetHistorialList", (q, s) => s.Notas(q.P("codigoEstudiante")).OrderByDescending(r => r.D("Ano")).ThenByDescending(r => r.D("Periodo"))
            .Select(r => r.With(new { CreditosSum = s.Notas(q.P("codigoEstudiante")).Where(x => x.S("Ano") == r.S("Ano") && x.S("Periodo") == r.S("Periodo")).Sum(x => x.D("Creditos")) })));
        var c = app.MapGroup("/api/CalculoPromediosController");
        c.Get("/Get_Pa_EstCalculoPromedioDeseado", (q, s) =>
        {
            var code = q.P("codigoEstudiante");
            var notas = s.Notas(code);
            return s.Student(code) == null ? Ext.Error("Estudiante no encontrado")
                : new { CreditoAcumulado = notas.Sum(r => r.D("Creditos")), CreditoActual = Actuales(s, code).Sum(r => r.D("Creditos")), NotaAcumulada = notas.Sum(r => r.D("Calificacion") * r.D("Creditos")) };
        });
        c.Get("/Get_SP_Pa_EstCalculoPromedioActividad", (q, s) =>
        {
            var code = q.P("codigoEstudiante");
            var clases = Actuales(s, code).ToList();
            var creditos = clases.Sum(r => r.D("Creditos"));
            return clases.Select(r =>
            {
                var nota = s.Rows("CalculoNotas", n => Ext.Eq(n.S("CodigoEstudiante"), code) && Ext.Eq(n.S("CodigoActividad"), r.S("CodigoActividadAcademica"))).Select(n => n.D("nota")).DefaultIfEmpty(r.D("Nota")).First();
                return new { CodigoActividadAcademica = r.S("CodigoActividadAcademica"), DescripcionActividad = r.S("Asignatura"), Creditos = r.D("Creditos"), Nota = nota, Total = Math.Round(nota * r.D("Creditos") / creditos, 2) };
            }).ToList();
        });
        c.Post("/POST_SP_EstCalculoPromedioActividadInsert", (b, s) =>
        {
            if (!Actuales(s, b.S("CodigoEstudiante")).Any(r => Ext.Eq(r.S("CodigoActividadAcademica"), b.S("CodigoActividad")))) return Ext.Error("Clase no encontrada", 400);
            s.Set("CalculoNotas", true, ("CodigoEstudiante", b.S("CodigoEstudiante")), ("CodigoActividad", b.S("CodigoActividad")))["nota"] = Math.Min(b.D("nota"), 100);
            return null;
        });
        app.Get("/api/Asignaturas_Modulos/GetSP_NotasAsignaturas", (q, s) => s.Of("Matricula", "CodigoEstudiante", q.P("CodigoEstudiante"))
            .Where(r => Ext.Eq(r.S("TipoActividad"), q.P("condi") == "2" ? "Modulo" : "Asignatura")).Select(r => r.With(new { FullNameStudent = s.Student(r.S("CodigoEstudiante"))?.S("FullName") })));
        var m = app.MapGroup("/api/Asignaturas_Modulos");
        m.Get("/GetSP_DescripcionNotaAH", (q, s) => s.Of("ModuloCriterios", "CodigoModulo", q.P("CodigoModulo")));
        m.Get("/GetSP_DetalleCalificacionesTrabRut", (q, s) => TrabRut(s, q));
        m.Get("/GetSP_Detalle_CalificacionOE_AH", (q, s) => DelModulo(s, "EvaluacionesOE", q));
        m.Get("/GetSP_NotaFinalModuloAH", (q, s) =>
        {
            var tr = TrabRut(s, q).ToList();
            var ev = DelModulo(s, "EvaluacionesOE", q).ToList();
            var modulo = DelModulo(s, "Matricula", q, "CodigoActividadAcademica").FirstOrDefault();
            if (modulo == null || tr.Count + ev.Count == 0) return new object[0];
            decimal? Prom(System.Collections.Generic.List<JsonObject> l, string k, decimal peso) => l.Count == 0 ? null : Math.Round(l.Average(r => r.D(k)) * peso, 2);
            return new[] { new { CodigoModulo = q.P("CodigoModulo"), CodigoEstudiante = q.P("CodigoEstudiante"), Nombre = modulo.S("Asignatura"),
                PromedioEV = Prom(ev, "Nota", 0.3m), CantidadEV = ev.Count, PromedioTR = Prom(tr, "CalificacionXDia", 0.7m), CantidadDiasTR = tr.Count } };
        });
    }

    static System.Collections.Generic.IEnumerable<JsonObject> DelModulo(Store s, string table, HttpRequest q, string modulo = "CodigoModulo") =>
        s.Of(table, "CodigoEstudiante", q.P("CodigoEstudiante")).Where(r => Ext.Eq(r.S(modulo), q.P("CodigoModulo")));

    static System.Collections.Generic.IEnumerable<JsonObject> TrabRut(Store s, HttpRequest q)
    {
        int criterios = s.Of("ModuloCriterios", "CodigoModulo", q.P("CodigoModulo")).Count();
        return DelModulo(s, "TrabajoRutinario", q).OrderBy(r => r.F("FechaNota")).Select(r =>
        {
            var dia = criterios == 0 ? 0 : Math.Round(Enumerable.Range(1, criterios).Sum(i => r.D("N" + i)) / criterios, 2);
            return r.With(new { CalificacionXDia = dia, TotalPorcDia = Math.Round(dia * 0.7m, 2) });
        });
    }

    static System.Collections.Generic.IEnumerable<JsonObject> Actuales(Store s, string code) => s.Of("Matricula", "CodigoEstudiante", code).Where(r => r.D("Creditos") > 0);

    static System.Collections.Generic.IEnumerable<JsonObject> Faltas(Store s, string code, bool aprobadas) =>
        s.Of("Faltas", "CodigoEstudiante", code).Where(f => (f.S("Aprobada") == "true") == aprobadas).OrderByDescending(f => f.F("FechaAccion"));

    static Resumen2 Resumen(Store s, string code)
    {
        var faltas = Faltas(s, code, true).ToList();
        var (ano, periodo) = s.Actual;
        int Suma(Func<JsonObject, bool> f) => (int)faltas.Where(f).Sum(x => x.D("Cant"));
        return new Resumen2(code, Suma(f => true), Suma(f => f.F("FechaAccion").Year == ano), Suma(f => f.F("FechaAccion").Year == ano && Store.Periodo(f.F("FechaAccion")) == periodo), (int)s.Student(code).D("AnoCarrera"));
    }

    record Resumen2(string CodigoEstudiante, int Total, int FaltaAnoActual, int FaltaPeriodoActual, int AnoCarrera);
}
