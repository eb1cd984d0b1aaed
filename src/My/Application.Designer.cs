namespace WiRNS_RSS.My
{
}
