

/*
 * Every Localization instance hands back the same shared Strings object.
 */
namespace Localization
  {
  public class Localization
    {
    public Localization() { }
    public Strings Strings
      {
      get { return LocalizedStringsResources; }
      }

    /// <summary>
    /// Built once when the class initializes and never reassigned afterwards.
    /// </summary>
    static private readonly Strings LocalizedStringsResources = new Strings();
    }
  }
