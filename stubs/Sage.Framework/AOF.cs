// Stand-in for the suite's Sage.AOF assembly (sessions): only the members that Sage.Logging uses.
using System.Collections;

namespace Sage.AOF
{
    /// <summary>
    /// A session of the suite, read through its string values.
    /// </summary>
    public interface ISession
    {
        string GetString(string key);
    }

    /// <summary>
    /// A bag of values kept for a task or a session.
    /// </summary>
    public class WorkingSet
    {
        private readonly Hashtable _values = new Hashtable();

        public bool Contains(string key)
        {
            return _values.ContainsKey(key);
        }

        public object GetValue(string key)
        {
            return _values[key];
        }

        public void SetValue(string key, object value)
        {
            _values[key] = value;
        }

        public void RemoveValue(string key)
        {
            _values.Remove(key);
        }
    }

    /// <summary>
    /// The working set of one task, run in the process's main session.
    /// </summary>
    public class TaskSession : WorkingSet
    {
        public ISession MainSession
        {
            get { return SessionFactoryLoader.GetSession(); }
        }
    }

    /// <summary>
    /// Gives the process's main session.
    /// </summary>
    public static class SessionFactoryLoader
    {
        private static readonly Session _mainSession = new Session();

        public static ISession GetSession()
        {
            return _mainSession;
        }

        /// <summary>
        /// The main session: a working set whose string values GetString reads.
        /// </summary>
        private class Session : WorkingSet, ISession
        {
            public string GetString(string key)
            {
                return GetValue(key) as string;
            }
        }
    }
}
