/*
 * Generic callback that receives one result, limited to Result implementations.
 */
namespace Com.Google.Android.Gms.Common.Api {
public interface ResultCallback<R>
where R : Result {
void onResult(R arg_Result_1);

}
}
