/* Stand-in for the native module's memory functions and the one user32 call the managed side
 * makes under Mono. new/delete hand out memory from one arena below 4 GiB, because the managed
 * code keeps native pointers in 32-bit int slots. SetParent cannot reparent a Mono window: the
 * hosted form stays a window owned by the main window, and the call reports success. */
#define _GNU_SOURCE
#include <stddef.h>
#include <stdint.h>
#include <string.h>
#include <sys/mman.h>

#ifndef MAP_FIXED_NOREPLACE
#define MAP_FIXED_NOREPLACE 0x100000
#endif

#define ARENA_SIZE ((size_t)512 << 20)

static unsigned char *arena, *arena_next, *arena_end;

static int arena_open(void)
{
	uintptr_t base;
	for (base = (uintptr_t)0x10000000; base + ARENA_SIZE <= (uintptr_t)0xF0000000u; base += (uintptr_t)0x10000000) {
		void *p = mmap((void *)base, ARENA_SIZE, PROT_READ | PROT_WRITE,
			MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
		if (p == MAP_FAILED)
			continue;
		if ((uintptr_t)p != base) {
			munmap(p, ARENA_SIZE);
			continue;
		}
		arena = arena_next = p;
		arena_end = arena + ARENA_SIZE;
		return 1;
	}
	return 0;
}

void *new(unsigned int size)
{
	void *p;
	if (!arena && !arena_open())
		return NULL;
	size = (size + 15u) & ~15u;
	if ((size_t)(arena_end - arena_next) < size)
		return NULL;
	p = arena_next;
	arena_next += size;
	memset(p, 0, size);
	return p;
}

/* The arena is released only with the process. */
void delete(void *memory)
{
	(void)memory;
}

void ReleaseMemory(void *memory)
{
	(void)memory;
}

void *SetParent(void *child, void *parent)
{
	(void)child;
	return parent;
}
