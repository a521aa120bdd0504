/* Stand-in for the C++ runtime's operator new and delete that Module1 and NativeMethods call. */
#include <stdlib.h>

void *new(unsigned int size) { return malloc(size); }

void delete(void *memory) { free(memory); }
