namespace CameraDiscoveryCore.Models.States
{
    /// <summary>
    /// ChangeType tells subscribers how a list state moved: Initial after a clear, Increased when a
    /// camera is appended, ValueChanged when an existing entry is replaced or a flag flips,
    /// Restored when a whole list is loaded anew, OrderChanged when only the order moved.
    /// </summary>
    public enum ChangeType
    {
        Initial = 0,
        Increased = 1,
        Decreased = 2,
        ValueChanged = 3,
        Restored = 4,
        OrderChanged = 5
    }

    /// <summary>
    /// Detect state value change.
    /// </summary>
    /// <typeparam name="T">Value type.</typeparam>
    public class DetectChanged<T>
    {
        /// <summary>
        /// State value.
        /// </summary>
        public T? Entity { get; set; }

        /// <summary>
        /// Gets a value indicating whether the value of the state has changed.
        /// </summary>
        public bool IsChanged { get; set; }

        /// <summary>
        /// Type to get detailed state change information.
        /// </summary>
        public ChangeType ChangeType { get; set; }

        /// <summary>
        /// No change in state value.
        /// </summary>
        /// <returns>No change, updated to a new state.</returns>
        public DetectChanged<T> Unchanged()
        {
            // IsChanged stays false and ChangeType falls back to Initial, so subscribers can skip
            // this state; the same Entity reference is carried over.
            return new DetectChanged<T> { Entity = Entity };
        }

        /// <summary>
        /// Detect state value change.
        /// </summary>
        /// <param name="changedEntity">Value after the change (conversion).</param>
        /// <param name="changeType">How to change the value.</param>
        /// <returns>Changed new state.</returns>
        public DetectChanged<T> Changed(T? changedEntity, ChangeType changeType = ChangeType.ValueChanged)
        {
            // Always a new wrapper, but the entity is whatever the caller passes, so it may be the
            // same list instance as before.
            return new DetectChanged<T>
            {
                Entity = changedEntity,
                IsChanged = true,
                ChangeType = changeType
            };
        }
    }
}
