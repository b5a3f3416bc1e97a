// Stand-in for the university's backend: charges, clinic, permits, enrolment, photos, follow-up, help.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;

static class ServiciosRoutes
{
    public static void Map(WebApplication app)
    {
        var g = app.MapGroup("/api/CargosBecas");
        g.Get("/GetEstadoCuenta", (q, s) => { decimal saldo = 0; return s.Of("EstadoCuenta", "est_carne", q.P("id")).GroupBy(r => r.S("tipo_cta")).Select(c =>
        {
            decimal inicial = c.First().D("salinieqd"), debitos = c.Sum(r => r.D("dpr_debdol")), creditos = c.Sum(r => r.D("dpr_credol"));
            return new { Cuenta = c.Key, nom_nombre = c.First().S("est_nombre"), dpr_debdol = debitos, dpr_credol = creditos, SaldoInicial = inicial, Saldo = saldo += inicial + debitos - creditos };
        }).ToList(); });
        g.Get("/sp_DetalleEstadoCuentaEstudiante", (q, s) => s.Of("EstadoCuenta", "est_carne", q.P("CodigoEstudiante")).OrderBy(r => r.F("par_fecha")));
        g.Get("/{id}", (q, s) => s.Of("CargosBecas", "CodigoEstudiante", q.P("id")).OrderByDescending(r => r.D("Ano")));
        app.Get("/api/Clinica_Student/GetConsultaMedica_stud", (q, s) => s.Of("ConsultasMedicas", "Codigo", q.P("id")).OrderByDescending(r => r.F("FechaEntrada")));
        app.Get("/api/Clinica_Student/GetConsultaIncapacidad_stud", (q, s) => s.Rows("Incapacidades", r => s.Has("ConsultasMedicas", ("Codigo", q.P("id")), ("cns_codigo", r.S("cns_codigo")))));
        var p = app.MapGroup("/api/Permisos_Student");
        p.Get("/{id}", (q, s) => s.Of("Permisos", "CodigoEstudiante", q.P("id")).OrderByDescending(r => r.F("FchaSalida")));
        p.Get("/GetSP_Filtro_Permisos_Estudiantes", (q, s) => s.Of("Permisos", "CodigoEstudiante", q.P("cod_estudiante"))
            .Where(r => r.F("FchaSalida").Year.ToString() == q.P("anio") && Store.Periodo(r.F("FchaSalida")).ToString() == q.P("periodo")).OrderByDescending(r => r.F("FchaSalida")));
        app.Get("/api/Complementos_Student/GetPC_stud", (q, s) => s.Of("Computadoras", "CodigoEstudiante", q.P("id")));
        app.Get("/api/Complementos_Student/GetBicicleta_stud", (q, s) => s.Of("Bicicletas", "CodigoEstudiante", q.P("id")).OrderByDescending(r => r.F("FechaRegistro")));
        app.Get("/api/ProcMatricula/GetSP_RequisitosProcesoMatriculaMobile", (q, s) => s.Rows("Requisitos").OrderBy(r => r.D("Orden")).Select(r =>
        {
            int total = s.Activos().Count(), hechos = s.Activos().Count(st => Completo(s, st, r.S("Codigo")));
            return new { Codigo = (int)r.D("Codigo"), Requisito = r.S("Requisito"), Restante = (total - hechos).ToString(), Completadas = hechos.ToString(), Total = total.ToString(), Clase = r.S("Clase") };
        }).ToList());
        app.Get("/api/ProcMatricula/GetSP_CompletadosPendientesProcMatriculas", (q, s) => s.Activos()
            .Where(st => Completo(s, st, q.P("id")) == (q.P("estado") == "S") && Store.Busca(st, q.P("filtro")))
            .Select(st => new { Apellidos = st.S("Apellidos"), Clase = st.S("Clase"), CodigoEstudiante = st.S("CodigoEstudiante"), Image = st.S("ImageUrl"), Nombres = st.S("Nombres") }).ToList());
        app.Get("/api/Requisitos/GetSp_ProcesoMatriculaStudent", (q, s) => s.Student(q.P("codigoEstd")) is var st && st == null ? Ext.Error("Estudiante no encontrado")
            : s.Rows("Requisitos").OrderBy(r => r.D("Orden")).Select(r => new { Codigo = r.S("Codigo"), Descripcion = r.S("Descripcion"), Estado = Completo(s, st, r.S("Codigo")),
                Orden = (int)r.D("Orden"), RequisitoMatricula = r.S("Requisito"), UrlImage = r.S("UrlImage") }).ToList());
        app.Get("/api/Requisitos/GetSP_DatosGeneralesEstudiante", (q, s) => s.Student(q.P("id")) is var st && st == null ? Ext.Error("Estudiante no encontrado")
            : st.With(new { NombrePais = st.S("PaisNacimiento"), edad_Est = (int)st.D("Edad") }));
        app.Get("/api/ImagesEst/GetPA_ListadoEstudiantesTomaPic", (q, s) => s.Activos()
            .Where(st => q.P("opcion") == "2" ? Store.Busca(st, q.P("filtro")) : q.P("filtro") != "S" || st.S("ImageUrl") == "")
            .Select(st => new { CodigoEstudiante = st.S("CodigoEstudiante"), Nombres = st.S("Nombres"), Apellidos = st.S("Apellidos"), EmailEAP = st.S("EmailEAP"), ImageUrl = st.S("ImageUrl") }).ToList());
        app.Post("/api/ImagesEst/SP_PostTomaFotografia", (b, s) =>
        {
            if (s.Student(b.S("i_Codigo")) == null || string.IsNullOrEmpty(b.S("ImageArray"))) return Ext.Error("Fotografía no válida", 400);
            var foto = s.Set("Fotografias", true, ("CodigoEstudiante", b.S("i_Codigo")));
            foto["ImageArray"] = b.S("ImageArray");
            foto["Fecha"] = DateTime.Now.ToString("s");
            return null;
        });
        var f = app.MapGroup("/api/SeguimientoEstudiantes");
        f.Get("/API_APPSIS_ListadoEstudiantesAsignados", (q, s) => s.Visibles(q.P("username")).Where(st => q.P("Operacion") != "FIL" || Store.Busca(st, q.P("Filtro"))));
        f.Get("/API_APPSIS_SeguimientoEstudiante", (q, s) => s.Student(q.P("CodigoEstudiante")) is var st && st == null ? Ext.Error("Estudiante no encontrado")
            : q.P("opcion") == "1" ? s.Rows("SeguimientoTipos").Select(t => t.With(new { CodigoEstudiante = st.S("CodigoEstudiante"), NombreEstudiante = st.S("Estudiante") }))
            : s.Rows("SeguimientoDetalle", d => Ext.Eq(d.S("CodigoEstudiante"), st.S("CodigoEstudiante")) && Ext.Eq(d.S("OpcionDetalle"), q.P("CodigoSeguimientoOpc"))));
        app.Post("/api/GestionErroresSugerencias/PostSP_GestionErrores", (b, s) =>
        {
            if (string.IsNullOrWhiteSpace(b.S("descripcion"))) return Ext.Error("Descripción vacía", 400);
            s.T("GestionErrores").Add(b.With(new { Fecha = DateTime.Now.ToString("s") }));
            return null;
        });
        app.Get("/api/GestionErroresSugerencias/GetSP_ManualUsuario", (q, s) => s.Of("UserAreas", "UserName", q.P("username")).Select(a => new { Area = a.S("Area"), Estado = "A" }).FirstOrDefault()
            ?? (object)Ext.Error("No tiene ningun Rol Asignado."));
    }

    static bool Completo(Store s, System.Text.Json.Nodes.JsonObject st, string requisito) =>
        s.Has("RequisitosEstudiante", ("CodigoEstudiante", st.S("CodigoEstudiante")), ("Codigo", requisito), ("Estado", "S"));
}
