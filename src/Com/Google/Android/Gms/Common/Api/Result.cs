namespace Com.Google.Android.Gms.Common.Api {
    /// <summary>
    /// Base of every result handed to a ResultCallback. By its documented contract getStatus never
    /// returns null, so a caller can always test the status for success before reading any data
    /// that a derived result type adds on top of it.
    /// </summary>
    public interface Result {
        /// <summary>
        /// Returns the Status from performing the corresponding operation, or creating the corresponding result.
        ///
        /// May be one of the following simple statuses: <ul> <li><see cref="com.google.android.gms.common.api.CommonStatusCodes.SUCCESS"></see></li>
        /// <li><see cref="com.google.android.gms.common.api.CommonStatusCodes.SUCCESS_CACHE"></see></li> <li><see cref="com.google.android.gms.common.api.CommonStatusCodes.INTERRUPTED"></see></li>
        /// <li><see cref="com.google.android.gms.common.api.CommonStatusCodes.API_NOT_CONNECTED"></see></li> <li><see cref="com.google.android.gms.common.api.CommonStatusCodes.NETWORK_ERROR"></see></li>
        /// <li><see cref="com.google.android.gms.common.api.CommonStatusCodes.ERROR"></see></li> <li><see cref="com.google.android.gms.common.api.CommonStatusCodes.INTERNAL_ERROR"></see></li>
        /// <li><see cref="com.google.android.gms.common.api.CommonStatusCodes.CLIENT_RECONNECT_REQUIRED"></see></li> <li><see cref="com.google.android.gms.common.api.CommonStatusCodes.TIMEOUT"></see></li> </ul>
        ///
        /// Operations may also finish with any other status codes described in <see cref="com.google.android.gms.common.api.CommonStatusCodes"></see>
        /// or finishing value for the specific API.
        ///
        /// <returns>non-null status from this result will be returned. You may call <see cref="com.google.android.gms.common.api.Status.isSuccess"></see>
        /// to determine if this Status indicates a success or failure or check the individual status code with
        /// <see cref="com.google.android.gms.common.api.Status.getStatusCode"></see>.</returns>
        ///
        Status getStatus();
    }
}
