// Stand-in for the AVOSCloud SDK (sign-in and cloud data: AVUser, AVObject, AVQuery<T>). No cloud
// service is reached from here. The login in front of the game is a licence check, so every
// login is refused (a faulted task), and a query finds no records.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AVOSCloud
{
    public class AVObject
    {
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public string ObjectId { get; private set; }

        public T Get<T>(string key)
        {
            return (T)fields[key];
        }
    }

    public class AVUser : AVObject
    {
        public static Task<AVUser> LogInAsync(string username, string password)
        {
            return Task.FromException<AVUser>(new InvalidOperationException("The login is refused: no cloud service is reached here."));
        }
    }

    public class AVQuery<T> where T : AVObject
    {
        public AVQuery(string className)
        {
        }

        public AVQuery<T> WhereEqualTo(string key, object value)
        {
            return this;
        }

        public Task<IEnumerable<T>> FindAsync()
        {
            return Task.FromResult<IEnumerable<T>>(new T[0]);
        }
    }
}
