/// <summary>
/// Loaded in hierarchy order by UISplashScreen; Init calls callBack once its loading is done.
/// </summary>
public interface IInitCallBack
{
    void Init(System.Action callBack);
}
