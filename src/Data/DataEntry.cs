/*
 * Provides a base for records that carry a fixed integer id, and attributes that tag classes with
 * a table name and properties with a column name or with a sync name and read and write flags. The
 * attributes only store their constructor arguments.
 */
using System;

namespace Data
{
    public abstract class DataEntry
    {
        private readonly int _id;

        protected DataEntry(int id)
        {
            _id = id;
        }

        /// <summary>
        /// Virtual, so a subclass may report another id; by default it is the one given to the
        /// constructor.
        /// </summary>
        public virtual int Id
        {
            get
            {
                return _id;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DataTableAttribute : Attribute
    {
        public DataTableAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class DataColumnAttribute : Attribute
    {
        public DataColumnAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SynchronizableAttribute : Attribute
    {
        /// <summary>
        /// With this constructor Name stays null and CanRead and CanWrite stay false.
        /// </summary>
        public SynchronizableAttribute()
        {
        }

        public SynchronizableAttribute(string name, bool canRead, bool canWrite)
        {
            Name = name;
            CanRead = canRead;
            CanWrite = canWrite;
        }

        public string Name { get; private set; }

        public bool CanRead { get; private set; }

        public bool CanWrite { get; private set; }
    }
}
