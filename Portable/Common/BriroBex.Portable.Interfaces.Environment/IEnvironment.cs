namespace BriroBex.Portable.Interfaces.Environment;

/// <summary>
/// The deployment the app runs in; the property names are the configuration keys.
/// </summary>
public interface IEnvironment
{
    string Env { get; }

    string EnvVersion { get; }
}
