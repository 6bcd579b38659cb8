// Stand-in for the add-in framework (ObroVik.MSO): the host's Office colour scheme.
namespace ObroVik.MSO
{
    public enum OfficeColorScheme { Blue, Silver, Black }
}
