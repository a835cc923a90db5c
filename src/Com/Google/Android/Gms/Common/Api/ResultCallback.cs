namespace Com.Google.Android.Gms.Common.Api {
    /// <summary>
    /// A callback that should be invoked when the result of an asynchronous operation is ready.
    /// <typeparam name="R">The result containing this instance</typeparam>
    /// </summary>
    public interface ResultCallback<R> where R : Result {
        /// <summary>
        /// Called when the result is ready.
        /// <param name="result">The result returned as a result of the requested operation</param>
        /// </summary>
        void onResult(R result);
    }
}
