// Stand-in for the university's backend: /api/Seguridad (employees, roles, areas, menus, access to students).
using System.Linq;
using Microsoft.AspNetCore.Builder;

static class SeguridadRoutes
{
    public static void Map(WebApplication app)
    {
        var g = app.MapGroup("/api/Seguridad");
        g.Get("/GetListUsuarios", (q, s) => s.Rows("Users").Select(s.Empleado));
        g.Get("/GetSP_Filtro_Usuario", (q, s) => s.Rows("Users", u => new[] { "Nombres", "Apellidos", "UserName", "Email" }.Any(k => u.S(k).Has(q.P("filtro")))).Select(s.Empleado));
        g.Get("/GetRolesAreas", (q, s) => q.P("opcion") == "2"
            ? s.Rows("Areas").Select(a => a.With(new { RolAsignado = s.Has("UserAreas", ("UserName", q.P("username")), ("Area", a.S("Descripcion_Rol"))) }))
            : s.Rows("Roles").Select(r => r.With(new { Descripcion_Rol = q.P("area"), RolAsignado = s.Has("AreaRoles", ("Area", q.P("area")), ("Cod_Rol", r.S("Cod_Rol"))) })));
        g.Get("/GetRoles", (q, s) => s.Rows("Roles").Select(r => r.With(new { RolAsignado = s.Has("UserRoles", ("UserName", q.P("username")), ("Cod_Rol", r.S("Cod_Rol"))) })));
        g.Get("/GetSP_Inactivos_Permisouser", (q, s) => s.Has("PermisoInactivos", ("UserName", q.P("username"))) ? 1 : 0);
        g.Get("/GetSP_CarrerasSelbenia", (q, s) => s.Rows("Carreras"));
        g.Get("/GetSP_Edificios_User", (q, s) => s.Rows("Edificios").Select(e => e.With(new { EdificioAsiganado = s.Has("UserEdificios", ("UserName", q.P("username")), ("CodigoEdificio", e.S("CodigoEdificio"))) })));
        g.Get("/GetSp_EstudianteAsigando", (q, s) => s.Rows("Students").Select(s.Estudiante)
            .Select(st => st.With(new { EstudianteAsignado = s.Has("UserStudents", ("UserName", q.P("username")), ("CodigoEstudiante", st.S("CodigoEstudiante"))) }))
            .Where(st => q.P("condicion") == "2" ? st.S("EstudianteAsignado") == "true" : Store.Busca(st, q.P("filtro"))));
        g.Get("/GetSP_AnosCarrera", (q, s) => s.Of("Anios", "CodigoCarrera", q.P("cod_carrera"))
            .Select(a => a.With(new { AnioAsiganado = s.Has("UserAnios", ("UserName", q.P("username")), ("CodigoCarrera", a.S("CodigoCarrera")), ("AnoCarrera", a.S("AnoCarrera"))) })));
        g.Get("/GetSP_Asignatura_user", (q, s) => s.Rows("Asignaturas", a => Ext.Eq(a.S("CodigoCarrera"), q.P("cod_carrera")) && a.S("Anio") == q.P("anio"))
            .Select(a => a.With(new { AsignaturaAsignada = s.Has("UserAsignaturas", ("UserName", q.P("username")), ("CodigoActividadAcademica", a.S("CodigoActividadAcademica"))) })));
        g.Get("/GetSP_MenuSelbeniaEmpleado", (q, s) =>
        {
            var roles = s.Roles(q.P("I_username"));
            return s.Rows("Menu", m => m.S("i_operacion") == q.P("i_operacion") && (m.S("Cod_Rol") == "0" || roles.Contains("1") || roles.Contains(m.S("Cod_Rol"))));
        });
        g.Post("/PostSP_Asignar_inactivosPermisoUser", (b, s) => s.Set("PermisoInactivos", b.S("estado") == "1", ("UserName", b.S("username"))));
        g.Post("/PostSP_Residencias_Permiso_User", (b, s) => s.Set("UserEdificios", b.S("estado") == "1", ("UserName", b.S("username")), ("CodigoEdificio", b.S("codigoEdificio"))));
        g.Post("/PostSP_Estudiantes_PermisoUser", (b, s) => s.Set("UserStudents", b.S("estado") == "1", ("UserName", b.S("username")), ("CodigoEstudiante", b.S("codigoEstudiante"))));
        g.Post("/PostAsignarCarreraAnios", (b, s) => s.Set("UserAnios", b.S("estado") == "1", ("UserName", b.S("username")), ("CodigoCarrera", b.S("codigo_Carrera")), ("AnoCarrera", b.S("anio"))));
        g.Post("/PostSP_Asignaturas_Permiso_User", (b, s) => s.Set("UserAsignaturas", b.S("estado") == "1", ("UserName", b.S("username")), ("CodigoActividadAcademica", b.S("CodigoAsignatura"))));
        g.Post("/AsignarRoles", (b, s) => b.S("estado") switch
        {
            "1" or "2" => s.Set("UserRoles", b.S("estado") == "1", ("UserName", b.S("Username")), ("Cod_Rol", b.S("Codrol"))),
            "3" or "4" => s.Set("UserAreas", b.S("estado") == "3", ("UserName", b.S("Username")), ("Area", b.S("Area"))),
            _ => s.Set("AreaRoles", b.S("estado") == "5", ("Area", b.S("Area")), ("Cod_Rol", b.S("Codrol")))
        });
    }
}
