/*
 * Declares an empty class whose only member is a public parameterless constructor.
 */
using CalviLio;

public class UserInfoCrypto
{
  public UserInfoCrypto()
  {
  }
}
