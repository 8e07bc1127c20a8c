namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }


    /// <summary>
    /// Constrained to Result, so every callback can read the status.
    /// </summary>
    public interface ResultCallback<R>
        where R : Result
    {
        void onResult(
            R result_Result_1
        );
    }


}
