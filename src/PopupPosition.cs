namespace SplInter
{
}
