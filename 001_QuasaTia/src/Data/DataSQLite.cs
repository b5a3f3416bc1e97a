/*
 * Wraps one SQLite connection as a process-wide singleton that stores the signed-in user and the
 * service parameters. Inicializador must run before Instancia is used; calling it again closes the
 * old connection and opens a new one on the given file. After AddUsers the user table holds
 * exactly one row, while parameters are upserted by Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuasaTia.Models;
using SQLite;

namespace QuasaTia.Data
{
    public class DataSQLite
    {
        private SQLiteConnection conexion;

        public static DataSQLite Instancia { get; private set; }

        public static void Inicializador(string filename)
        {
            // Instancia is null on the first call, so a previous connection is closed only when
            // re-initializing.
            Instancia?.conexion.Close();
            Instancia = new DataSQLite(filename);
        }

        private DataSQLite(string filename)
        {
            conexion = new SQLiteConnection(filename);
            // CreateTable keeps existing tables and their rows, so reopening an existing file
            // preserves the stored user and parameters.
            conexion.CreateTable<User>();
            conexion.CreateTable<Parameter>();
        }

        public List<User> GetAllUser()
        {
            return conexion.Table<User>().ToList();
        }

        public List<Parameter> GetAllParam()
        {
            return conexion.Table<Parameter>().ToList();
        }

        public void AddParameters(string urlBase, string id)
        {
            // InsertOrReplace keys on Parameter.Id, so saving the same id again overwrites its URL
            // instead of adding a row.
            conexion.InsertOrReplace(new Parameter { Id = id, URLBase = urlBase });
        }

        public void AddUsers(string id, string userName, string email, string nombres, string apellidos, string displayName,
            string tokenId, string codRol, string codigoEmpleado, string accessToken, string tokenType,
            DateTime tokenExpires, string password, bool isRemembered)
        {
            // Clearing first keeps a single user row, which callers read back with FirstOrDefault.
            BorrarUsuario();
            conexion.Insert(new User
            {
                CodigoEmpleado = codigoEmpleado,
                UserName = userName,
                Email = email,
                Nombres = nombres,
                Apellidos = apellidos,
                DisplayName = displayName,
                TokenId = tokenId,
                Cod_Rol = codRol,
                AccessToken = accessToken,
                TokenType = tokenType,
                TokenExpires = tokenExpires,
                Password = password,
                IsRemembered = isRemembered,
            });
        }

        public void BorrarUsuario()
        {
            conexion.DeleteAll<User>();
        }
    }
}
