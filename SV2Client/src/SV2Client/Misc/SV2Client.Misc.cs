// The REST clients beside this file import SV2Client.Misc but use none of its members: the namespace only has to exist.
namespace SV2Client.Misc
{
}
