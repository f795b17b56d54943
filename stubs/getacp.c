/* Stand-in for Windows' kernel32 GetACP under Mono: answers the Western Windows ANSI code page. */
unsigned int GetACP(void)
{
    return 1252;
}
