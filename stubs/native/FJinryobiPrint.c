/* Stand-in for the EMR's FJinryobiPrint.exe (Windows program, Exe folder), which prints a visit's detailed medical bill
   (진료비 세부내역서): 014 PrintWorkflow.PrintReceiptDetail starts it as
     FJinryobiPrint.exe <doctorId> password <year> <wno> hosnum hosstep <patient name> <printer> <tray>
   and closes or kills it after 5 seconds. There is no printer here: the print job goes as one line
   "<year>-<wno> <name> <printer> <tray>" onto FJinryobiPrint.txt beside the program, which then stays a second as the
   real one's window does. Built as an executable (stubs/build-native.sh: stubs/native/bin/FJinryobiPrint.exe). */
#include <stdio.h>
#include <string.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    char path[4096];
    const char *slash = strrchr(argv[0], '/');
    FILE *f;
    if (argc < 8) return 1;   /* the doctor's id may be empty: the fields are read from the end */
    snprintf(path, sizeof path, "%.*sFJinryobiPrint.txt", slash ? (int)(slash - argv[0] + 1) : 0, argv[0]);
    if (!(f = fopen(path, "a"))) return 2;
    fprintf(f, "%s-%s %s %s %s\n", argv[argc - 7], argv[argc - 6], argv[argc - 3], argv[argc - 2], argv[argc - 1]);
    fclose(f);
    sleep(1);
    return 0;
}
