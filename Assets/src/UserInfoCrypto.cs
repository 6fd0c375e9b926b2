/*
 * Declares an empty class whose only member is a public parameterless constructor.
 */

public class UserInfoCrypto
{
  public UserInfoCrypto()
  {
  }
}
