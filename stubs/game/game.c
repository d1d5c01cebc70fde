/* Stand-in for the game client Game.exe that the launcher starts in the game folder. It appends its command
 * line to Game.log in its working directory and keeps running until it is ended. The real game's window
 * messages are Windows-only and not imitated. Built with cc into a file named Game.exe, so that its process
 * is named Game, as the launcher looks for it. */
#include <stdio.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    FILE *log = fopen("Game.log", "a");
    if (log == NULL)
        return 1;
    for (int i = 1; i < argc; i++)
        fprintf(log, i > 1 ? " %s" : "%s", argv[i]);
    fputc('\n', log);
    fclose(log);
    for (;;)
        pause();
}
