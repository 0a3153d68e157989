/*
 * Stands in for the Windows CryptoAPI (advapi32/crypt32) on Linux/Mono: the functions that the
 * DllImports of ObnoDex (CspUtil.cs) and CapiLib (CapiImports.Native.cs) name, over OpenSSL libcrypto.
 * Key containers share Mono's key store: RSA keys in $XDG_CONFIG_HOME/.mono/keypairs (else
 * ~/.config/.mono/keypairs) as [type][guid][keynumber].xml, the container names in containers.txt
 * beside them. 64-bit Windows struct layouts, UTF-16 strings; errno carries the error on FALSE.
 */
#define OPENSSL_SUPPRESS_DEPRECATED
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <pwd.h>
#include <unistd.h>
#include <sys/stat.h>
#include <openssl/evp.h>
#include <openssl/rsa.h>
#include <openssl/x509.h>
#include <openssl/x509v3.h>
#include <openssl/objects.h>

typedef int BOOL;
typedef uint32_t DWORD;
typedef uint16_t WCHAR;

#define NTE_BAD_UID 0x80090001
#define NTE_BAD_ALGID 0x80090008
#define NTE_BAD_FLAGS 0x80090009
#define NTE_BAD_TYPE 0x8009000A
#define NTE_NO_KEY 0x8009000D
#define NTE_EXISTS 0x8009000F
#define NTE_BAD_PROV_TYPE 0x80090014
#define NTE_BAD_KEYSET 0x80090016
#define NTE_PROV_TYPE_NOT_DEF 0x80090017
#define NTE_KEYSET_NOT_DEF 0x80090019
#define NTE_PROV_TYPE_NO_MATCH 0x8009001B
#define NTE_FAIL 0x80090020
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_PARAMETER 87
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259

#define CRYPT_VERIFYCONTEXT 0xF0000000u
#define CRYPT_NEWKEYSET 0x8
#define CRYPT_DELETEKEYSET 0x10
#define CRYPT_MACHINE_KEYSET 0x20
#define CRYPT_SILENT 0x40
#define CRYPT_EXPORTABLE 0x1
#define CRYPT_FIRST 0x1
#define PP_ENUMCONTAINERS 2
#define PP_ENUMALGS_EX 22
#define AT_KEYEXCHANGE 1
#define AT_SIGNATURE 2
#define CALG_RSA_SIGN 0x2400
#define CALG_RSA_KEYX 0xA400
#define X509_CERT_TO_BE_SIGNED ((const char *)2)

typedef struct { DWORD cbData; uint8_t *pbData; } BLOB;
typedef struct { char *pszObjId; BLOB Parameters; } ALGID;
typedef struct { DWORD cbData; uint8_t *pbData; DWORD cUnusedBits; } BITBLOB;
typedef struct { ALGID Algorithm; BITBLOB PublicKey; } PUBKEYINFO;
typedef struct { DWORD lo, hi; } FILETIME;
typedef struct { char *pszObjId; BOOL fCritical; BLOB Value; } CERTEXT;
typedef struct {
  DWORD dwVersion; BLOB SerialNumber; ALGID SignatureAlgorithm; BLOB Issuer;
  FILETIME NotBefore, NotAfter; BLOB Subject; PUBKEYINFO SubjectPublicKeyInfo;
  BITBLOB IssuerUniqueId, SubjectUniqueId; DWORD cExtension; CERTEXT *rgExtension;
} CERTINFO;
typedef struct {
  DWORD aiAlgid, dwDefaultLen, dwMinLen, dwMaxLen, dwProtocols, dwNameLen; char szName[20];
  DWORD dwLongNameLen; char szLongName[40];
} ENUMALGS_EX;

/* The machine's installed CSPs, in the registry's (alphabetical) order. */
static const struct { const char *name; DWORD type, deflen; } provs[] = {
  { "Microsoft Base Cryptographic Provider v1.0", 1, 512 },
  { "Microsoft Base DSS Cryptographic Provider", 3, 0 },
  { "Microsoft Enhanced Cryptographic Provider v1.0", 1, 1024 },
  { "Microsoft Enhanced RSA and AES Cryptographic Provider", 24, 1024 },
  { "Microsoft Strong Cryptographic Provider", 1, 1024 },
};
#define NPROVS (int)(sizeof provs / sizeof provs[0])

typedef struct { int pi; int verify; char cont[512]; char *en; size_t enlen, enpos, algpos; } PROV;
typedef struct { EVP_PKEY *pk; } KEY;

static BOOL fail(DWORD code) { errno = (int)code; return 0; }

/* The size protocol: NULL asks for the size, a short buffer gets ERROR_MORE_DATA. */
static BOOL give(void *buf, DWORD *len, const void *src, DWORD n)
{
  DWORD have = *len;
  *len = n;
  if (!buf) return 1;
  if (have < n) return fail(ERROR_MORE_DATA);
  memcpy(buf, src, n);
  return 1;
}

static void utf8(const WCHAR *w, char *out, size_t cap)
{
  size_t o = 0;
  for (; *w && o + 4 < cap; w++) {
    uint32_t c = *w;
    if (c >= 0xD800 && c < 0xDC00 && w[1] >= 0xDC00 && w[1] < 0xE000) c = 0x10000 + ((c - 0xD800) << 10) + (*++w - 0xDC00);
    if (c < 0x80) out[o++] = c;
    else if (c < 0x800) { out[o++] = 0xC0 | c >> 6; out[o++] = 0x80 | (c & 63); }
    else if (c < 0x10000) { out[o++] = 0xE0 | c >> 12; out[o++] = 0x80 | (c >> 6 & 63); out[o++] = 0x80 | (c & 63); }
    else { out[o++] = 0xF0 | c >> 18; out[o++] = 0x80 | (c >> 12 & 63); out[o++] = 0x80 | (c >> 6 & 63); out[o++] = 0x80 | (c & 63); }
  }
  out[o] = 0;
}

/* Mono's key folder, made 0700 as Mono makes it. */
static const char *store(void)
{
  static char dir[4096];
  const char *x = getenv("XDG_CONFIG_HOME"), *h = getenv("HOME");
  char base[4000];
  if (x && *x) snprintf(base, sizeof base, "%s", x);
  else snprintf(base, sizeof base, "%s/.config", h ? h : getpwuid(getuid())->pw_dir);
  mkdir(base, 0700);
  snprintf(dir, sizeof dir, "%s/.mono", base); mkdir(dir, 0700);
  snprintf(dir, sizeof dir, "%s/.mono/keypairs", base); mkdir(dir, 0700);
  return dir;
}

/* Mono's file name: [type][new Guid(MD5(UTF-8 name))][keynumber].xml */
static void keyfile(char *out, size_t cap, DWORD type, const char *cont, int num)
{
  unsigned char d[16]; unsigned int n;
  EVP_Digest(cont, strlen(cont), d, &n, EVP_md5(), NULL);
  snprintf(out, cap, "%s/[%u][%02x%02x%02x%02x-%02x%02x-%02x%02x-%02x%02x-%02x%02x%02x%02x%02x%02x][%d].xml", store(), type,
           d[3], d[2], d[1], d[0], d[5], d[4], d[7], d[6], d[8], d[9], d[10], d[11], d[12], d[13], d[14], d[15], num);
}

/* The container list: lines "type<TAB>flags<TAB>name". op: 0 find, 1 put (flags), 2 delete. */
static int list(DWORD type, const char *cont, int op, DWORD *flags)
{
  char path[4200], line[700], tmp[4300];
  int found = 0;
  snprintf(path, sizeof path, "%s/containers.txt", store());
  snprintf(tmp, sizeof tmp, "%s.%d", path, (int)getpid());
  FILE *f = fopen(path, "r"), *o = op ? fopen(tmp, "w") : NULL;
  if (op && !o) { if (f) fclose(f); return -1; }
  while (f && fgets(line, sizeof line, f)) {
    unsigned t, fl; int at = 0;
    line[strcspn(line, "\n")] = 0;
    if (sscanf(line, "%u\t%u\t%n", &t, &fl, &at) < 2 || !at) continue;
    if (t == type && !strcmp(line + at, cont)) {
      found = 1;
      if (op == 0 && flags) *flags = fl;
      if (op == 1) fprintf(o, "%u\t%u\t%s\n", type, *flags, cont);
    } else if (o) fprintf(o, "%s\n", line);
  }
  if (op == 1 && !found) fprintf(o, "%u\t%u\t%s\n", type, *flags, cont);
  if (f) fclose(f);
  if (o) { fclose(o); chmod(tmp, 0600); rename(tmp, path); }
  return found;
}

static char *b64(const BIGNUM *bn, int len)
{
  unsigned char *bin = malloc(len);
  char *s = malloc(len * 4 / 3 + 8);
  BN_bn2binpad(bn, bin, len);
  EVP_EncodeBlock((unsigned char *)s, bin, len);
  free(bin);
  return s;
}

static BIGNUM *unb64(const char *xml, const char *tag)
{
  char open[32], close[32];
  snprintf(open, sizeof open, "<%s>", tag); snprintf(close, sizeof close, "</%s>", tag);
  const char *a = strstr(xml, open), *b;
  if (!a || !(b = strstr(a += strlen(open), close))) return NULL;
  int n = b - a;
  unsigned char *bin = malloc(n);
  int m = EVP_DecodeBlock(bin, (const unsigned char *)a, n);
  while (n > 0 && a[n - 1] == '=') { n--; m--; }
  BIGNUM *bn = m > 0 ? BN_bin2bn(bin, m, NULL) : NULL;
  free(bin);
  return bn;
}

static int keynum(DWORD spec) { return spec == AT_SIGNATURE ? 2 : -1; }

static EVP_PKEY *loadkey(PROV *p, DWORD spec)
{
  char path[4200], xml[16384];
  FILE *f = NULL;
  if (p->verify) return NULL;
  keyfile(path, sizeof path, provs[p->pi].type, p->cont, keynum(spec));
  if (!(f = fopen(path, "r")) && spec == AT_KEYEXCHANGE) {
    keyfile(path, sizeof path, provs[p->pi].type, p->cont, 1);
    f = fopen(path, "r");
  }
  if (!f) return NULL;
  size_t n = fread(xml, 1, sizeof xml - 1, f);
  fclose(f);
  xml[n] = 0;
  BIGNUM *v[8];
  const char *tags[8] = { "Modulus", "Exponent", "D", "P", "Q", "DP", "DQ", "InverseQ" };
  for (int i = 0; i < 8; i++) v[i] = unb64(xml, tags[i]);
  if (!v[0] || !v[1] || !v[2] || !v[3] || !v[4] || !v[5] || !v[6] || !v[7]) {
    for (int i = 0; i < 8; i++) BN_free(v[i]);
    return NULL;
  }
  RSA *r = RSA_new();
  RSA_set0_key(r, v[0], v[1], v[2]); RSA_set0_factors(r, v[3], v[4]); RSA_set0_crt_params(r, v[5], v[6], v[7]);
  EVP_PKEY *pk = EVP_PKEY_new();
  EVP_PKEY_assign_RSA(pk, r);
  return pk;
}

static int savekey(PROV *p, DWORD spec, EVP_PKEY *pk)
{
  const RSA *r = EVP_PKEY_get0_RSA(pk);
  const BIGNUM *n, *e, *d, *pp, *q, *dp, *dq, *iq;
  RSA_get0_key(r, &n, &e, &d); RSA_get0_factors(r, &pp, &q); RSA_get0_crt_params(r, &dp, &dq, &iq);
  int len = BN_num_bytes(n), half = (len + 1) / 2;
  char *s[8] = { b64(n, len), b64(e, BN_num_bytes(e)), b64(pp, half), b64(q, half), b64(dp, half), b64(dq, half),
                 b64(iq, half), b64(d, len) };
  char path[4200], guid[40];
  keyfile(path, sizeof path, provs[p->pi].type, p->cont, keynum(spec));
  const char *g = strrchr(path, '/') + 1;
  snprintf(guid, sizeof guid, "%.36s", strchr(g + 1, '[') + 1);
  FILE *f = fopen(path, "w");
  if (f) {
    fchmod(fileno(f), 0600);
    fprintf(f, "<KeyPair>\n\t<Properties>\n\t\t<Provider Name=\"%s\" Type=\"%u\" />\n\t\t<Container Name=\"%s\" />\n"
               "\t</Properties>\n\t<KeyValue%s>\n\t\t<RSAKeyValue><Modulus>%s</Modulus><Exponent>%s</Exponent><P>%s</P><Q>%s</Q>"
               "<DP>%s</DP><DQ>%s</DQ><InverseQ>%s</InverseQ><D>%s</D></RSAKeyValue>\n\t</KeyValue>\n</KeyPair>\n",
            provs[p->pi].name, provs[p->pi].type, guid, spec == AT_SIGNATURE ? " Id=\"2\" " : "",
            s[0], s[1], s[2], s[3], s[4], s[5], s[6], s[7]);
    fclose(f);
  }
  for (int i = 0; i < 8; i++) free(s[i]);
  return f != NULL;
}

BOOL CryptEnumProvidersW(DWORD index, DWORD *reserved, DWORD flags, DWORD *type, WCHAR *name, DWORD *cb)
{
  if (reserved || flags) return fail(reserved ? ERROR_INVALID_PARAMETER : NTE_BAD_FLAGS);
  if (index >= (DWORD)NPROVS) return fail(ERROR_NO_MORE_ITEMS);
  WCHAR w[64];
  DWORD n = 0;
  for (const char *s = provs[index].name; (w[n] = (unsigned char)*s); s++) n++;
  *type = provs[index].type;
  return give(name, cb, w, (n + 1) * 2);
}

BOOL CryptAcquireContextW(uint64_t *hprov, const WCHAR *wcont, const WCHAR *wprov, DWORD type, DWORD flags)
{
  char cont[512] = "", pname[256] = "";
  int pi = -1;
  DWORD rest = flags & ~(DWORD)(CRYPT_MACHINE_KEYSET | CRYPT_SILENT), kf = 0;
  if (wcont) utf8(wcont, cont, sizeof cont);
  if (wprov) utf8(wprov, pname, sizeof pname);
  if (type < 1 || type > 999) return fail(NTE_BAD_PROV_TYPE);
  for (int i = 0; i < NPROVS; i++)
    if (pi < 0 && (*pname ? !strcmp(provs[i].name, pname) : provs[i].type == type)) pi = i;
  if (pi < 0) return fail(*pname ? NTE_KEYSET_NOT_DEF : NTE_PROV_TYPE_NOT_DEF);
  if (provs[pi].type != type) return fail(NTE_PROV_TYPE_NO_MATCH);
  if (rest != 0 && rest != CRYPT_VERIFYCONTEXT && rest != CRYPT_NEWKEYSET && rest != CRYPT_DELETEKEYSET)
    return fail(NTE_BAD_FLAGS);
  if (rest == CRYPT_VERIFYCONTEXT && *cont) return fail(NTE_BAD_FLAGS);
  if (rest != CRYPT_VERIFYCONTEXT && !*cont) {
    struct passwd *pw = getpwuid(getuid());
    snprintf(cont, sizeof cont, "%s", pw ? pw->pw_name : "user");
  }
  PROV *p = calloc(1, sizeof *p);
  p->pi = pi; p->verify = rest == CRYPT_VERIFYCONTEXT;
  strcpy(p->cont, cont);
  if (!p->verify) {
    /* A container whose key Mono's RSACryptoServiceProvider made exists too; it joins the list. */
    char path[4200];
    int has = list(type, cont, 0, NULL), nums[3] = { -1, 1, 2 };
    for (int i = 0; !has && i < 3; i++) {
      keyfile(path, sizeof path, type, cont, nums[i]);
      if (!access(path, F_OK)) has = list(type, cont, 1, &kf) >= 0;
    }
    if (rest == CRYPT_NEWKEYSET && has) { free(p); return fail(NTE_EXISTS); }
    if (rest != CRYPT_NEWKEYSET && !has) { free(p); return fail(NTE_BAD_KEYSET); }
    if (rest == CRYPT_NEWKEYSET && list(type, cont, 1, &kf) < 0) { free(p); return fail(NTE_FAIL); }
    if (rest == CRYPT_DELETEKEYSET) {
      for (int i = 0; i < 3; i++) { keyfile(path, sizeof path, type, cont, nums[i]); unlink(path); }
      list(type, cont, 2, NULL);
      free(p);
      *hprov = 0;
      return 1;
    }
  }
  *hprov = (uint64_t)(uintptr_t)p;
  return 1;
}

BOOL CryptReleaseContext(uint64_t hprov, DWORD flags)
{
  PROV *p = (PROV *)(uintptr_t)hprov;
  if (!p) return fail(NTE_BAD_UID);
  if (flags) return fail(NTE_BAD_FLAGS);
  free(p->en);
  free(p);
  return 1;
}

BOOL CryptGetProvParam(uint64_t hprov, DWORD param, uint8_t *data, DWORD *len, DWORD flags)
{
  PROV *p = (PROV *)(uintptr_t)hprov;
  if (!p) return fail(NTE_BAD_UID);
  DWORD type = provs[p->pi].type;
  if (param == PP_ENUMCONTAINERS) {
    if (flags & CRYPT_FIRST) {
      char path[4200], line[700];
      snprintf(path, sizeof path, "%s/containers.txt", store());
      FILE *f = fopen(path, "r");
      free(p->en); p->en = NULL; p->enlen = p->enpos = 0;
      while (f && fgets(line, sizeof line, f)) {
        unsigned t, fl; int at = 0;
        line[strcspn(line, "\n")] = 0;
        if (sscanf(line, "%u\t%u\t%n", &t, &fl, &at) < 2 || !at || t != type) continue;
        size_t n = strlen(line + at) + 1;
        p->en = realloc(p->en, p->enlen + n);
        memcpy(p->en + p->enlen, line + at, n);
        p->enlen += n;
      }
      if (f) fclose(f);
    }
    if (!data) { *len = 512; return 1; }
    if (p->enpos >= p->enlen) return fail(ERROR_NO_MORE_ITEMS);
    const char *s = p->en + p->enpos;
    if (!give(data, len, s, strlen(s) + 1)) return 0;
    p->enpos += strlen(s) + 1;
    return 1;
  }
  if (param == PP_ENUMALGS_EX) {
    static const struct { DWORD id, def, min, max; const char *name, *lname; } algs[] = {
      { 0x8004, 160, 160, 160, "SHA-1", "Secure Hash Algorithm (SHA-1)" },
      { 0x8003, 128, 128, 128, "MD5", "Message Digest 5 (MD5)" },
      { CALG_RSA_SIGN, 0, 512, 16384, "RSA_SIGN", "RSA Signature" },
      { CALG_RSA_KEYX, 0, 512, 16384, "RSA_KEYX", "RSA Key Exchange" },
    };
    if (flags & CRYPT_FIRST) p->algpos = 0;
    if (type == 3 || p->algpos >= sizeof algs / sizeof algs[0]) return fail(ERROR_NO_MORE_ITEMS);
    ENUMALGS_EX a = { 0 };
    int i = (int)p->algpos;
    a.aiAlgid = algs[i].id; a.dwDefaultLen = algs[i].def ? algs[i].def : provs[p->pi].deflen;
    a.dwMinLen = algs[i].min; a.dwMaxLen = algs[i].max;
    a.dwNameLen = strlen(algs[i].name) + 1; strcpy(a.szName, algs[i].name);
    a.dwLongNameLen = strlen(algs[i].lname) + 1; strcpy(a.szLongName, algs[i].lname);
    if (!give(data, len, &a, sizeof a)) return 0;
    if (data) p->algpos++;
    return 1;
  }
  return fail(NTE_BAD_TYPE);
}

/* Mono 6.8 attaches no private key to a certificate (CopyWithPrivateKey) when D or a CRT part has a
 * leading zero byte, so the stand-in makes only keys whose private parts fill their whole length. */
static int fullkey(EVP_PKEY *pk)
{
  const RSA *r = EVP_PKEY_get0_RSA(pk);
  const BIGNUM *n, *e, *d, *dp, *dq, *iq;
  RSA_get0_key(r, &n, &e, &d); RSA_get0_crt_params(r, &dp, &dq, &iq);
  int len = BN_num_bytes(n), half = (len + 1) / 2;
  return BN_num_bytes(d) == len && BN_num_bytes(dp) == half && BN_num_bytes(dq) == half && BN_num_bytes(iq) == half;
}

BOOL CryptGenKey(uint64_t hprov, DWORD algid, DWORD flags, uint64_t *hkey)
{
  PROV *p = (PROV *)(uintptr_t)hprov;
  if (!p) return fail(NTE_BAD_UID);
  DWORD spec = algid == CALG_RSA_KEYX ? AT_KEYEXCHANGE : algid == CALG_RSA_SIGN ? AT_SIGNATURE : algid;
  if ((spec != AT_KEYEXCHANGE && spec != AT_SIGNATURE) || provs[p->pi].type == 3) return fail(NTE_BAD_ALGID);
  DWORD bits = flags >> 16 ? flags >> 16 : provs[p->pi].deflen;
  if (bits < 512 || bits > 16384 || bits % 8) return fail(NTE_BAD_FLAGS);
  EVP_PKEY *pk = NULL;
  EVP_PKEY_CTX *c = EVP_PKEY_CTX_new_id(EVP_PKEY_RSA, NULL);
  int ok = c && EVP_PKEY_keygen_init(c) > 0 && EVP_PKEY_CTX_set_rsa_keygen_bits(c, bits) > 0;
  while (ok && (ok = EVP_PKEY_keygen(c, &pk) > 0) && !fullkey(pk)) { EVP_PKEY_free(pk); pk = NULL; }
  EVP_PKEY_CTX_free(c);
  if (!ok) return fail(NTE_FAIL);
  if (!p->verify) {
    DWORD kf = 0;
    list(provs[p->pi].type, p->cont, 0, &kf);
    kf = (kf & ~spec) | ((flags & CRYPT_EXPORTABLE) ? spec : 0);
    if (!savekey(p, spec, pk) || list(provs[p->pi].type, p->cont, 1, &kf) < 0) { EVP_PKEY_free(pk); return fail(NTE_FAIL); }
  }
  KEY *k = malloc(sizeof *k);
  k->pk = pk;
  *hkey = (uint64_t)(uintptr_t)k;
  return 1;
}

BOOL CryptGetUserKey(uint64_t hprov, DWORD spec, uint64_t *hkey)
{
  PROV *p = (PROV *)(uintptr_t)hprov;
  if (!p) return fail(NTE_BAD_UID);
  EVP_PKEY *pk = loadkey(p, spec);
  if (!pk) return fail(NTE_NO_KEY);
  KEY *k = malloc(sizeof *k);
  k->pk = pk;
  *hkey = (uint64_t)(uintptr_t)k;
  return 1;
}

BOOL CryptDestroyKey(uint64_t hkey)
{
  KEY *k = (KEY *)(uintptr_t)hkey;
  if (!k) return fail(ERROR_INVALID_PARAMETER);
  EVP_PKEY_free(k->pk);
  free(k);
  return 1;
}

BOOL CryptExportPublicKeyInfoEx(uint64_t hprov, DWORD spec, DWORD enc, const char *oid, DWORD flags, void *aux,
                                PUBKEYINFO *info, DWORD *cb)
{
  PROV *p = (PROV *)(uintptr_t)hprov;
  if (!p) return fail(NTE_BAD_UID);
  EVP_PKEY *pk = loadkey(p, spec);
  if (!pk) return fail(NTE_NO_KEY);
  unsigned char *der = NULL;
  int n = i2d_RSAPublicKey(EVP_PKEY_get0_RSA(pk), &der);
  static const char rsa[] = "1.2.840.113549.1.1.1";
  DWORD size = sizeof(PUBKEYINFO) + sizeof rsa + 2 + n;
  if (info && *cb >= size) {
    char *o = (char *)(info + 1);
    memcpy(o, rsa, sizeof rsa);
    info->Algorithm.pszObjId = o;
    info->Algorithm.Parameters.cbData = 2;
    info->Algorithm.Parameters.pbData = memcpy(o + sizeof rsa, "\x05\x00", 2);
    info->PublicKey.cbData = n;
    info->PublicKey.pbData = memcpy(o + sizeof rsa + 2, der, n);
    info->PublicKey.cUnusedBits = 0;
  }
  OPENSSL_free(der);
  EVP_PKEY_free(pk);
  DWORD have = *cb;
  *cb = size;
  return !info || have >= size ? 1 : fail(ERROR_MORE_DATA);
}

/* A CRYPT_INTEGER_BLOB (little-endian, two's complement) as an ASN1_INTEGER. */
static ASN1_INTEGER *serial(const BLOB *b)
{
  unsigned char der[140], *q = der + 2;
  int n = b->cbData;
  if (n < 1 || n > 127) return NULL;
  for (int i = 0; i < n; i++) q[i] = b->pbData[n - 1 - i];
  while (n > 1 && ((q[0] == 0 && q[1] < 0x80) || (q[0] == 0xFF && q[1] >= 0x80))) { q++; n--; }
  q[-2] = 2; q[-1] = n;
  const unsigned char *r = q - 2;
  return d2i_ASN1_INTEGER(NULL, &r, n + 2);
}

static ASN1_TIME *ftime(const FILETIME *ft)
{
  uint64_t t = ((uint64_t)ft->hi << 32 | ft->lo) / 10000000 - 11644473600ULL;
  return ASN1_TIME_set(NULL, (time_t)t);
}

BOOL CryptSignAndEncodeCertificate(uint64_t hprov, DWORD spec, DWORD enc, const char *type, const void *pinfo,
                                   const ALGID *alg, const void *aux, uint8_t *out, DWORD *cb)
{
  PROV *p = (PROV *)(uintptr_t)hprov;
  const CERTINFO *ci = pinfo;
  if (!p) return fail(NTE_BAD_UID);
  if (type != X509_CERT_TO_BE_SIGNED) return fail(ERROR_FILE_NOT_FOUND);
  if (!ci || !alg || !alg->pszObjId) return fail(ERROR_INVALID_PARAMETER);
  int md_nid, pk_nid;
  const EVP_MD *md = NULL;
  if (OBJ_find_sigid_algs(OBJ_txt2nid(alg->pszObjId), &md_nid, &pk_nid)) md = EVP_get_digestbynid(md_nid);
  if (!md) return fail(NTE_BAD_ALGID);
  EVP_PKEY *pk = loadkey(p, spec);
  if (!pk) return fail(NTE_NO_KEY);
  X509 *x = X509_new();
  const unsigned char *r;
  int ok = X509_set_version(x, ci->dwVersion);
  ASN1_INTEGER *sn = serial(&ci->SerialNumber);
  ok = ok && sn && X509_set_serialNumber(x, sn);
  ASN1_INTEGER_free(sn);
  X509_NAME *nm;
  r = ci->Issuer.pbData;
  ok = ok && (nm = d2i_X509_NAME(NULL, &r, ci->Issuer.cbData)) && X509_set_issuer_name(x, nm);
  if (ok) X509_NAME_free(nm);
  r = ci->Subject.pbData;
  ok = ok && (nm = d2i_X509_NAME(NULL, &r, ci->Subject.cbData)) && X509_set_subject_name(x, nm);
  if (ok) X509_NAME_free(nm);
  ASN1_TIME *t1 = ftime(&ci->NotBefore), *t2 = ftime(&ci->NotAfter);
  ok = ok && t1 && t2 && X509_set1_notBefore(x, t1) && X509_set1_notAfter(x, t2);
  ASN1_TIME_free(t1); ASN1_TIME_free(t2);
  /* SubjectPublicKeyInfo ::= SEQUENCE { SEQUENCE { OID, parameters }, BIT STRING } */
  const PUBKEYINFO *ki = &ci->SubjectPublicKeyInfo;
  ASN1_OBJECT *ko = ki->Algorithm.pszObjId ? OBJ_txt2obj(ki->Algorithm.pszObjId, 1) : NULL;
  if (ok && ko) {
    int ol = i2d_ASN1_OBJECT(ko, NULL), pl = ki->Algorithm.Parameters.cbData, bl = ki->PublicKey.cbData + 1;
    int al = ASN1_object_size(1, ol + pl, V_ASN1_SEQUENCE), bs = ASN1_object_size(0, bl, V_ASN1_BIT_STRING);
    int tl = ASN1_object_size(1, al + bs, V_ASN1_SEQUENCE);
    unsigned char *buf = malloc(tl), *q = buf;
    ASN1_put_object(&q, 1, al + bs, V_ASN1_SEQUENCE, 0);
    ASN1_put_object(&q, 1, ol + pl, V_ASN1_SEQUENCE, 0);
    i2d_ASN1_OBJECT(ko, &q);
    memcpy(q, ki->Algorithm.Parameters.pbData, pl); q += pl;
    ASN1_put_object(&q, 0, bl, V_ASN1_BIT_STRING, 0);
    *q++ = ki->PublicKey.cUnusedBits;
    memcpy(q, ki->PublicKey.pbData, bl - 1);
    r = buf;
    EVP_PKEY *sp = d2i_PUBKEY(NULL, &r, tl);
    ok = ok && sp && X509_set_pubkey(x, sp);
    EVP_PKEY_free(sp); free(buf);
  } else ok = 0;
  ASN1_OBJECT_free(ko);
  for (DWORD i = 0; ok && i < ci->cExtension; i++) {
    const CERTEXT *e = &ci->rgExtension[i];
    ASN1_OBJECT *eo = OBJ_txt2obj(e->pszObjId, 1);
    ASN1_OCTET_STRING *v = ASN1_OCTET_STRING_new();
    X509_EXTENSION *xe = NULL;
    ok = eo && v && ASN1_OCTET_STRING_set(v, e->Value.pbData, e->Value.cbData) &&
         (xe = X509_EXTENSION_create_by_OBJ(NULL, eo, e->fCritical != 0, v)) && X509_add_ext(x, xe, -1);
    X509_EXTENSION_free(xe); ASN1_OCTET_STRING_free(v); ASN1_OBJECT_free(eo);
  }
  ok = ok && X509_sign(x, pk, md) > 0;
  EVP_PKEY_free(pk);
  unsigned char *der = NULL;
  int n = ok ? i2d_X509(x, &der) : -1;
  X509_free(x);
  if (n <= 0) return fail(ERROR_INVALID_PARAMETER);
  DWORD have = *cb;
  if (out && have >= (DWORD)n) memcpy(out, der, n);
  OPENSSL_free(der);
  *cb = n;
  return !out || have >= (DWORD)n ? 1 : fail(ERROR_MORE_DATA);
}
