using System;
using System.Collections.Generic;
using CommonTools;

namespace SyraVo
{
    /// <summary>
    /// Progress information
    /// </summary>
    public class CProgressInfo
    {
        /// <summary>
        /// Source name (path)
        /// </summary>
        private string _sourceName = string.Empty; 
        public string SourceName
        {
            get { return _sourceName; }
        }

        /// <summary>
        /// Target name (path)
        /// </summary>
        private string _targetName = string.Empty;
        public string TargetName
        {
            get { return _targetName; }
        }
        
        /// <summary>
        /// Total count of items
        /// </summary>
        private int _totalCount = 0;
        public int TotalCount
        {
            get { return _totalCount; }
        }

        /// <summary>
        /// Processed count of items
        /// </summary>
        private int _processedCount = 0;
        public int ProcessedCount
        {
            get { return _processedCount; }
        }
        
        /// <summary>
        /// Total size
        /// </summary>
        private long _totalSize = 0;
        public long TotalSize 
        {
            get { return _totalSize; }
        }

        /// <summary>
        /// Processed size
        /// </summary>
        private long _processedSize = 0;
        public long ProcessedSize
		{
			// _processedItemSize is added to calculate remaining time and progress bar more precisely.
			// _processedSize is processed items size.
			// _processedItemSize is processed partial item (e.g. file) size.
			// This property will give the *total* processed size.
            get { return _processedSize + _processedItemSize; }
        }

        /// <summary>
        /// Elapsed
        /// </summary>
        private TimeSpan _elapsed = TimeSpan.Zero;
        public TimeSpan Elapsed
        {
            get { return _elapsed; }
        }

        /// <summary>
        /// Remaining
        /// </summary>
        private TimeSpan _remaining = TimeSpan.Zero;
        public TimeSpan Remaining
        {
            get { return _remaining; }
        }
        
        /// <summary>
        /// Rate
        /// </summary>
        public double _rate = 0;
        public double Rate
        {
            get { return _rate; }
        }
        
        /// <summary>
        /// Total progress in percents
        /// </summary>
        public int _totalPercent = 0;
        public int TotalPercent
        {
            get { return _totalPercent; }
        }
        
        /// <summary>
        /// Current progress in percents
        /// </summary>
        public int _percent = 0;
        public int Percent
        {
            get { return _percent; }
        }
        
        /// <summary>
        /// Indicating that it's possible to cancel current operation
        /// </summary>
        private bool _isCancelable = true;
        public bool IsCancelable
        {
            get { return _isCancelable; }
        }
        /// <summary>
        /// Date and time of processing starting
        /// </summary>
        private DateTime _start = DateTime.MinValue;
        /// <summary>
        /// Date and time of current timestamp
        /// </summary>
        private DateTime _end = DateTime.MinValue;
        /// <summary>
        /// Processed size of current item
        /// </summary>
        private long _processedItemSize = 0;
        /// <summary>
        /// Current item size
        /// </summary>
        private long _totalItemSize = 0;

        /// <summary>
        /// CProgressInfo constructor.
        /// </summary>
        /// <param name="items">items to process</param>
        public CProgressInfo(List<IFileSystemItem> items)
        {
            // The total counts every item, but an item whose size throws adds nothing to the total
            // size.
            _totalCount = items.Count;
            foreach (IFileSystemItem fsi in items)
            {
                try
                {
                    _totalSize += fsi.GetSize();
                }
                catch (Exception e)
                {
                   CCatcher.Write(e);
                }
            }
        }

        /// <summary>
        /// Set information about current operation.
        /// </summary>
        /// <param name="source">source</param>
        /// <param name="target">target</param>
        public void SetCurrent(IFileSystemItem source, IFolderItem target)
        {
            _sourceName = source.DisplayPath;
            _targetName = target.DisplayPath + "/" + source.Name;
            if (source is IFileItem)
            {
                _totalItemSize = source.GetSize();
            }
            else
            {
                // Folders have no size of their own, so progress within a folder item adds
                // nothing.
                _totalItemSize = 0L;
            }
        }

        /// <summary>
        /// Set start.
        /// </summary>
        public void SetStart()
        {
            _start = DateTime.Now;
        }
        
        /// <summary>
        /// Set complete.
        /// </summary>
        public void SetComplete()
        {
            // The item counts as done at its full size whatever the last percent was, and the
            // partial size is reset for the next item.
            _processedSize += _totalItemSize;
            _processedItemSize = 0;
            _processedCount++;
        }
        
        /// <summary>
        /// Set current item's progress.
        /// </summary>
        /// <param name="percent">current item progress in percents</param>
        /// <param name="isCancelable">whether the operation can be cancelled</param>
        public void SetProgress(int percent, bool isCancelable)
        {
            _isCancelable = isCancelable;
            _end = DateTime.Now;
            _percent = percent;
            // Integer math: with percent 40 and an item of 250 bytes, 40 * 250 / 100 = 100 bytes.
            _processedItemSize = percent * _totalItemSize / 100;
			_elapsed = ( _end - _start );
			// Rate is bytes per second since SetStart; it is 0 at zero elapsed time so there is no
			// division by zero.
			_rate = (_elapsed.TotalSeconds == 0) ? 0 : (_processedSize + _processedItemSize) / _elapsed.TotalSeconds;
			// For example, 600 of 1000 bytes at 100 bytes per second leaves 4 seconds; a zero rate
			// gives zero remaining.
			_remaining = (_rate == 0) ? new TimeSpan(0) : TimeSpan.FromSeconds((_totalSize - _processedSize - _processedItemSize) / _rate);
            // Multiplying by 100.0 keeps the value in floating point; an empty total gives 0
            // percent.
            _totalPercent = (_totalSize != 0) ? (int)(((_processedSize + _processedItemSize) * 100.0) / _totalSize) : 0;
        }
    }
}
