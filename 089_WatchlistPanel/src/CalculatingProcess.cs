/*
 * ProcessItem pairs any process object with a cancel flag, and ProcessList keeps such items in a
 * list guarded by a single lock object. Every read and write of the list takes that lock. Items
 * hands out a copy, so callers can iterate without holding the lock, and IsLoading counts only the
 * items not marked canceled.
 */
using System.Collections.Generic;
using System.Linq;

namespace WatchlistPanel
{
    /// <summary>
    /// Process representation
    /// </summary>
    internal class ProcessItem
    {
        #region Fields

        /// <summary>
        /// Nothing here limits the type of the wrapped object.
        /// </summary>
        private object _process;
        /// <summary>
        /// The flag is a plain field; the list's lock does not cover changes to it.
        /// </summary>
        private bool _isCanceled;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Процесс
        /// </summary>
        public object Process
        {
            get { return _process; }
            set { _process = value; }
        }

        /// <summary>
        /// Признак отмены процесса или нет
        /// </summary>
        public bool IsCanceled
        {
            get { return _isCanceled; }
            set { _isCanceled = value; }
        }

        #endregion Properties

        #region Overrides

        public override string ToString()
        {
            return $"{Process} isCanceled: {IsCanceled}";
        }

        #endregion Overrides
    }

    /// <summary>
    /// Список процессов
    /// </summary>
    internal class ProcessList
    {
        #region Fields

        /// <summary>
        /// Список процессов
        /// </summary>
        private readonly List<ProcessItem> _items;

        private readonly object _sync;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Признак работы какого-либо процесса
        /// </summary>
        public bool IsLoading
        {
            get
            {
                lock (_sync)
                {
                    // An empty list, or one where every item is canceled, gives false.
                    return _items.Any(x => !x.IsCanceled);
                }
            }
        }

        public ProcessItem[] Items
        {
            get
            {
                lock (_sync)
                {
                    // The array is a snapshot: later adds and removes do not change it, though the
                    // items inside are shared.
                    return _items.ToArray();
                }
            }
        }

        #endregion Properties

        #region Constructor

        public ProcessList()
        {
            _items = new List<ProcessItem>();
            _sync = new object();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Добавить процесс в список
        /// </summary>
        /// <param name="obj"></param>
        public void Add(ProcessItem obj)
        {
            lock (_sync)
            {
                // There is no duplicate check, so the same item can be added twice.
                _items.Add(obj);
            }
        }

        /// <summary>
        /// Удалить процесс из списка
        /// </summary>
        /// <param name="process"></param>
        public void Remove(ProcessItem process)
        {
            lock (_sync)
            {
                // ProcessItem does not override Equals, so only the same instance matches, and
                // only its first occurrence is removed.
                _items.Remove(process);
            }
        }

        /// <summary>
        /// Очистить список
        /// </summary>
        public void Clear()
        {
            lock (_sync)
            {
                _items.Clear();
            }
        }

        #endregion Methods
    }
}
