// Stand-in for Realm, which no package registry serves for this app: the members that pritevel
// calls, keeping the objects in a LiteDB file of the user's folder (a relative path lands there).
using System;
using System.IO;
using System.Linq;
using LiteDB;

namespace Realms
{
    public class RealmObject
    {
    }

    public class RealmConfiguration
    {
        public RealmConfiguration(string optionalPath = null, bool shouldDeleteIfMigrationNeeded = false)
        {
            DatabasePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), optionalPath ?? "default.realm");
        }

        public string DatabasePath { get; }
    }

    public class Realm : IDisposable
    {
        readonly string connection;

        Realm(RealmConfiguration config)
        {
            connection = $"Filename={config.DatabasePath};Connection=shared";
        }

        public static Realm GetInstance(RealmConfiguration config) => new Realm(config);

        public IQueryable<T> All<T>() where T : RealmObject
        {
            using (var db = new LiteDatabase(connection))
                return db.GetCollection<T>().FindAll().ToList().AsQueryable();
        }

        public void Write(Action action) => action();

        public T Add<T>(T obj) where T : RealmObject
        {
            using (var db = new LiteDatabase(connection))
                db.GetCollection<T>().Insert(obj);
            return obj;
        }

        public void Dispose() { }
    }
}
