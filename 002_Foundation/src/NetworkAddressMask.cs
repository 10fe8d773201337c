using System.Net;
using System.Net.Sockets;
using System.Linq;

namespace Foundation
{
  /// <summary>
  /// Provides the semantics for an IPv6 or IPv4 address plus the network mask.
  /// </summary>
  public class NetworkAddressMask
  {
    private IPAddress _address;
    private byte[] _addressBytes;

    /// <summary>
    /// Gets or sets the address.
    /// </summary>
    /// <value>The address.</value>
    public IPAddress Address
    {
      get { return _address; }
      set
      {
        _address = value;
        // The bytes are cached for Contains. Setting the address to null throws here.
        _addressBytes = value.GetAddressBytes();
      }
    }

    /// <summary>
    /// Gets or attempts to set the mask CIDR value.
    /// </summary>
    public int? Bits { get; set; }

    /// <summary>
    /// Returns a string representation of the network address with mask.
    /// </summary>
    public override string ToString()
    {
      var defaultMask = Address.AddressFamily == AddressFamily.InterNetwork ? 32 : 128;
      // A mask that covers the full address length is left out, so a single host prints as a bare
      // address.
      return (Bits ?? defaultMask) < defaultMask
               ? string.Format("{0}/{1}", Address, Bits)
               : Address.ToString();
    }

    /// <summary>
    /// Checks to see if the network Address mask would allow a specific IP address.
    /// </summary>
    /// <param name="address">The address to check for.</param>
    public bool Contains(IPAddress address)
    {
      return Contains(address?.GetAddressBytes());
    }

    /// <summary>
    /// Checks to see if the network Address mask would allow a specific IP address.
    /// </summary>
    /// <param name="address">The address to check for.</param>
    public bool Contains(byte[] address)
    {
      // An IPv4 and an IPv6 address differ in byte length, so they never match each other.
      if (address == null || _addressBytes.Length != address.Length)
      {
        return false;
      }
      // With no bits set, the whole address must match exactly.
      var remaining = Bits ?? _addressBytes.Length * 8;

      // Cycle
      for (var c = 0; c < address.Length && remaining > 0; remaining -= 8, c++)
      {
        if (remaining >= 8)
        {
          if (address[c] != _addressBytes[c])
          {
            return false;
          }
        }
        else
        {
          // Calculate a fragment
          var mask = (255 << (8 - remaining)) & 255;
          if ((address[c] & mask) != (_addressBytes[c] & mask))
          {
            return false;
          }
        }
      }

      // We got this far, so it's valid.
      return true;
    }

    /// <summary>
    /// Parses the address/mask from a string representation.
    /// </summary>
    /// <param name="addressMask">The address mask to be parsed</param>
    /// <param name="network">The parsed network address mask.</param>
    public static bool TryParse(string addressMask, out NetworkAddressMask network)
    {
      // set the return value assuming failure
      network = null;
      // set up local values
      IPAddress address = null;
      int? bits = null;

      // validate the parameter
      if (string.IsNullOrWhiteSpace(addressMask))
      {
        return false;
      }

      // if there's a mask...
      var seperator = addressMask.IndexOf('/');
      if (seperator < 0)
      {

        // Without a slash, Bits stays null, which means an exact host match.
        var isValidAddress = IPAddress.TryParse(addressMask.Trim(), out address)
                     && address != null
                     && (address.AddressFamily == AddressFamily.InterNetwork || address.AddressFamily == AddressFamily.InterNetworkV6);

        if (isValidAddress)
        {
          network = new NetworkAddressMask
          {
            Address = address,
            Bits = bits
          };
        }

        return isValidAddress;
      }

      // A trailing slash with nothing after it is rejected.
      if (seperator == addressMask.Length - 1)
      {
        return false;
      }

      // break the string
      if (!IPAddress.TryParse(addressMask.Substring(0, seperator).Trim(), out address))
      {
        return false;
      }

      byte parsedBits;
      // Any value from 0 to 255 is accepted. It is not checked against 32 or 128, but Contains
      // stops at the end of the address anyway.
      if (byte.TryParse(addressMask.Substring(seperator + 1).Trim(), out parsedBits))
      {
        bits = parsedBits;
      }
      else
      {
        return false;
      }

      var isValid = address != null
             && (address.AddressFamily == AddressFamily.InterNetwork || address.AddressFamily == AddressFamily.InterNetworkV6);

      if (isValid)
      {
        network = new NetworkAddressMask
        {
          Address = address,
          Bits = bits
        };
      }

      return isValid;
    }
  }
}
