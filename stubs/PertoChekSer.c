/* Stand-in for PertoChekSer.dll, the Perto check printer's serial library: IniComm("PORT:9600,N,8,1")
   opens PORT (a file or a serial device), and each command sent is written to it as a line. */
#include <stdio.h>
#include <string.h>

static FILE *porta;

int IniComm(const char *lpszParam)
{
    char nome[4096] = "";
    sscanf(lpszParam, "%4095[^:]", nome);
    porta = fopen(nome, "w");
    return porta != NULL;
}

int EndComm(void)
{
    return fclose(porta) == 0;
}

int EnvComm(const char *lpszBuf)
{
    return fprintf(porta, "%s\n", lpszBuf) > 0 && fflush(porta) == 0;
}

int RecComm(int nTimeout, char *lpszBuf)
{
    strcpy(lpszBuf, "%000");
    return 1;
}
